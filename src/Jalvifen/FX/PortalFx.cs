/*
 * Fires the "Pop" trigger on this object's Animator and plays the portal tap sound; a static
 * helper spawns the portal prefab from the engine settings.
 */
using Jalvifen.Audio;
using UnityEngine;
using Jalvifen.Framework;

namespace Jalvifen.FX
{
    public class PortalFx : MonoBehaviour
    {
        /// <summary>
        /// Hashing the parameter name once avoids a string lookup on every trigger.
        /// </summary>
        private static readonly int POP_TRIGGER_ANIM_PARAM = Animator.StringToHash("Pop");

        private Animator m_PortalFxAnimator;

        void Awake()
        {
            m_PortalFxAnimator = GetComponent<Animator>();
        }

        public void PlayPortalAnimFX()
        {
            m_PortalFxAnimator.SetTrigger(POP_TRIGGER_ANIM_PARAM);
            this.PlaySoundFx(SoundFxEvent.TapPortal);
        }
        
        public static PortalFx Instantiate(Transform parent)
        {
            // Clones the prefab under the given parent and returns the clone's PortalFx.
            return Instantiate(Engine.Settings.DynamicCubeSettings.portalFx, parent);
        }
    }
}
