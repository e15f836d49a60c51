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
        readonly int IS_ACTIVE_BOOL_ANIM_ID = Animator.StringToHash("IsActiveBool");
        
        private void Awake()
        {
            MessageKit<Vector3>.addObserver(150, activateSystem);
            MessageKit.addObserver(151, deactivateSystem);
            deactivateSystem();
        }
        
        private void OnDestroy()
        {
            MessageKit<Vector3>.removeObserver(150, activateSystem);
            MessageKit.removeObserver(151, deactivateSystem);
        }
        
        private void activateSystem(Vector3 point)
        {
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
