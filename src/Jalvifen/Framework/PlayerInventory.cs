/*
 * Holds at most one mechanism the player has picked up and shows it on the player model. The
 * AddMechanismToInventory message tints the player with the mechanism's hue, sets the animator's
 * Enlarge flag and plays the colored particles. The ClearInventroy and OnDeathZone messages undo
 * all of this. The first instance to wake becomes the static instance read by CurrentMechanism and
 * HasAttribute, which return null or false when there is none.
 */
using UnityEngine;
using Jalvifen.Settings;
using Jalvifen.FX;
using Prime31.MessageKit;

namespace Jalvifen.Framework
{
    public class PlayerInventory : MonoBehaviour
    {
        [SerializeField]
        SkinnedMeshRenderer playerSkinnedMeshRenderer;
        [SerializeField]
        Animator animator;
        readonly int ENLARGE_BOOL_PARAMETER = Animator.StringToHash("Enlarge");
        [SerializeField]
        PlayerParticleColorFX particleColorFX;
        NodeMechanismBehaviour currentMechanism;

        static PlayerInventory instance;

        public static NodeMechanismBehaviour CurrentMechanism
        {
            get
            {
                if(instance == null)
                {
                    return null;
                }
                return instance.currentMechanism;
            }
        }

        public static bool HasAttribute
        {
            get
            {
                if (instance == null)
                {
                    return false;
                }
                return instance.currentMechanism != null;
            }
        }

        void Awake()
        {
            // Only the first instance is kept, but later instances still subscribe to the
            // messages.
            if(instance == null)
            {
                instance = this;
            }
            MessageKit<NodeMechanismBehaviour>.addObserver(MessageType.AddMechanismToInventory, AddMechanism);
            MessageKit.addObserver(MessageType.ClearInventroy, Reset);
            MessageKit.addObserver(MessageType.OnDeathZone, Reset);
        }

        void OnDestroy()
        {
            MessageKit<NodeMechanismBehaviour>.removeObserver(MessageType.AddMechanismToInventory, AddMechanism);
            MessageKit.removeObserver(MessageType.ClearInventroy, Reset);
            MessageKit.removeObserver(MessageType.OnDeathZone, Reset);
        }

        /// <summary>
        /// A new mechanism is ignored while one is held. The mechanism is cast to
        /// TransportationMechanism, so any other type throws.
        /// </summary>
        void AddMechanism(NodeMechanismBehaviour mechanism)
        {
            if (currentMechanism != null)
            {
                return;
            }


            float hue, sat, val;
            WELVEREX_ColorConverter.ColorToHSV(((TransportationMechanism)mechanism).color, out hue, out sat, out val);

            // Only the hue is kept. Saturation and value come from settings, so every mechanism
            // color has the same strength.
            Color col = WELVEREX_ColorConverter.ColorFromHSVFloat(hue, Engine.Settings.Inventory.Saturation, Engine.Settings.Inventory.ValueColor, 1);
            animator.SetBool(ENLARGE_BOOL_PARAMETER, true);
            // This changes the shared material asset, so every renderer using it takes the new
            // color.
            Engine.Settings.Player.ColoredMaterial.SetColor("_Color", col);
            playerSkinnedMeshRenderer.sharedMaterial = Engine.Settings.Player.ColoredMaterial;

            particleColorFX.Play(col);
            currentMechanism = mechanism;
        }

        /// <summary>
        /// Returns the player to its black material and normal size, and empties the slot so the
        /// next AddMechanism is accepted.
        /// </summary>
        void Reset()
        {
            animator.SetBool(ENLARGE_BOOL_PARAMETER, false);
            currentMechanism = null;
            playerSkinnedMeshRenderer.sharedMaterial = Engine.Settings.Player.BlackMaterial;
            particleColorFX.Play(Color.black);
        }
    }
}
