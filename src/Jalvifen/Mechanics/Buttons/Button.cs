/*
 * Pressable button that slides down when pressed and back to rest when released, running linked
 * behaviours. Entering its trigger presses it, optionally only for the player. Leaving the trigger
 * releases it unless it is a press-once type, and Behave toggles it from code. A press calls
 * Behave on the linked behaviours; a release calls BehaveReverse on them only for the
 * ReverseBehaviourOnRelease type.
 */
using UnityEngine;
using Prime31;
using Prime31.MessageKit;
using SelveLor;

namespace Jalvifen.Mechanics.Buttons
{
    public class Button : WELVEREX_Behaviour
    {
        [SerializeField]
        private ButonType type = default;

        [SerializeField]
        private bool onlyPlayer = true;

        [SerializeField]
        private float moveDistance = 0.1f;

        [SerializeField]
        private float moveDuration = 0.3f;

        [SerializeField]
        private WELVEREX_Behaviour[] triggerBehaviours = default;

        [SerializeField]
        private bool isPressedInit = default(bool);

        [HideInInspector]
        public Collider thisCollider = default(Collider);
        private TransformLerpAnimation lerpTransform;
        private bool isPressed = default(bool);
        private Vector3 restLocalPosition;

        /// <summary>
        /// Sets the type and behaviours from data. Start reads type, so calling this after Start
        /// does not redo the press-once setup.
        /// </summary>
        public Button Init(ButtonData data, WELVEREX_Behaviour[] behaviours)
        {
            type = data.buttonType;
            triggerBehaviours = behaviours;
            return this;
        }

        private void Awake()
        {
            thisCollider = GetComponent<Collider>();
            // The lerp helper is added at runtime and set to animate this transform's position
            // smoothly.
            lerpTransform = gameObject.AddComponent<TransformLerpAnimation>();
            lerpTransform._transform = transform;
            lerpTransform.smooth = true;
            lerpTransform.tranformType = TransformLerpAnimation.TRANSFORM_TYPE.POSITION;
        }
        
        private void Start()
        {
            // The rest position is kept in local space, so presses are measured from where the
            // button sits under its parent even if the parent moves.
            restLocalPosition = transform.localPosition;
            if (type == ButonType.PressedOnce)
            {
                InitPressedOnceButton();
            }
            else
            {
                isPressed = false;
            }
        }

        private void InitPressedOnceButton()
        {
            isPressed = isPressedInit;
            if (isPressed)
            {
                // A press-once button that starts pressed is moved down in world space at once,
                // without animation.
                transform.position = transform.position + Vector3.down * moveDistance;
            }
        }
        
        public override bool Behave()
        {
            SwitchState();
            return true;
        }

        private void SwitchState()
        {
            // Rebuilds the world rest position from the parent on each switch; with no parent,
            // local and world are the same.
            Vector3 restPosition = transform.parent != null ? transform.parent.TransformPoint(restLocalPosition) : restLocalPosition;
            if (isPressed)
            {
                lerpTransform.Lerp(
                    transform.position,
                    restPosition, moveDuration);
                if (type == ButonType.ReverseBehaviourOnRelease && triggerBehaviours != null)
                {
                    foreach (WELVEREX_Behaviour behaviour in triggerBehaviours)
                    {
                        if(behaviour != null)
                            behaviour.BehaveReverse();
                    }
                }
            }
            else
            {
                // The pressed target is moveDistance below rest along the button's own up axis;
                // rest (0,1,0), up (0,1,0) and distance 0.1 give (0,0.9,0).
                lerpTransform.Lerp(
                    transform.position,
                    restPosition - transform.up * moveDistance, moveDuration);
                foreach(WELVEREX_Behaviour behaviour in triggerBehaviours)
                {
                    if(behaviour != null)
                        behaviour.Behave();
                }
            }
            // The state flips after the move has started, so isPressed always holds the new state.
            isPressed = !isPressed;
        }

        private void OnTriggerEnter(Collider other)
        {
            // Entering while already pressed does nothing, so a press-once button stays down.
            if (isPressed)
            {
                return;
            }
            if(onlyPlayer && other.tag != "Player")
            {
                return;
            }
            // A press from a trigger also posts StopFollowPath before switching.
            MessageKit.post(MessageType.StopFollowPath);
            SwitchState(); 
        }

        private void OnTriggerExit(Collider other)
        {
            if(onlyPlayer && other.tag != "Player")
            {
                return;
            }
            // Press-once buttons never release on exit; other buttons release only if they are
            // currently pressed.
            if(type != ButonType.PressedOnce && isPressed)
            {
                SwitchState();
            }
        }
            //! use for editor perpouse.
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            // In the editor, draws a short green line and a cube along the button's up axis.
            Gizmos.DrawLine(transform.position, transform.position + transform.up * 0.5F);
            Gizmos.DrawCube(transform.position + transform.up * 0.5F, Vector3.one * 0.1F);
        }
    }
}
