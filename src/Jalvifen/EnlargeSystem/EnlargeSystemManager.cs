/*
 * Switches an enlarge view on and off through messages. An activate message with a world point
 * places the camera and sets the animator flag, and a deactivate message clears the flag. The
 * static IsActivated mirrors the last state so other code can read it.
 */
using UnityEngine;
using Prime31.MessageKit;
namespace Jalvifen.EnlargeSystem
{
    public class EnlargeSystemManager : MonoBehaviour
    {
        public static bool IsActivated { get; private set; }
        [SerializeField] private Camera m_enlargedCamera = default;
        [SerializeField] private GameObject m_enlargetUI = default;
        [SerializeField] private Animator animator;
        /// <summary>
        /// The hash is computed once, so SetBool avoids a string lookup on each call.
        /// </summary>
        readonly int IS_ACTIVE_BOOL_ANIM_ID = Animator.StringToHash("IsActiveBool");
        
        private void Awake()
        {
            // Observers are added here and removed in OnDestroy, so a destroyed manager is not
            // called back.
            MessageKit<Vector3>.addObserver(MessageType.ActivateEnlargeSystem, activateSystem);
            MessageKit.addObserver(MessageType.DeactivateEnlargeSystem, deactivateSystem);
            // Starts deactivated, so IsActivated stays false and the animator flag stays cleared
            // until the first activate message.
            deactivateSystem();
        }
        
        private void OnDestroy()
        {
            MessageKit<Vector3>.removeObserver(MessageType.ActivateEnlargeSystem, activateSystem);
            MessageKit.removeObserver(MessageType.DeactivateEnlargeSystem, deactivateSystem);
        }
        
        private void activateSystem(Vector3 point)
        {
            // Puts the camera 50 units back along its own forward axis so it faces the point;
            // forward (0,0,1) and point (2,0,10) give (2,0,-40).
            m_enlargedCamera.transform.position = point - m_enlargedCamera.transform.forward * 50;
            animator.SetBool(IS_ACTIVE_BOOL_ANIM_ID,true);
            IsActivated = true;
        }
        
        private void deactivateSystem()
        {
            animator.SetBool(IS_ACTIVE_BOOL_ANIM_ID,false);
            IsActivated = false;
        }
    }
}
