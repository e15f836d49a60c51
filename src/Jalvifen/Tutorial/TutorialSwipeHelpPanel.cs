/*
 * Shows a swipe hint through an animator and rotates its image to match the device orientation.
 * Start applies the current orientation, subscribes to changes and begins closed; OnDestroy
 * unsubscribes.
 */
using beyond.Inputs;
using UnityEngine;

namespace Jalvifen.Tutorial
{
    public class TutorialSwipeHelpPanel : MonoBehaviour
    {
        const int DEFAULT_Z_ANGLE = 0;

        /// <summary>
        /// Landscape left turns the image half a turn; landscape right keeps the default angle.
        /// </summary>
        const int LANDSCAPE_LEFT_Z_ANGLE = 180;
        const int LANDSCAPE_RIGHT_Z_ANGLE = 0;

        readonly int SHOW_ANIM_PARAM_ID = Animator.StringToHash("Show");

        [SerializeField] Animator m_Animator;
        [SerializeField] Transform m_ImageTransform;

        private void Start()
        {
            // Applies the orientation at startup, since the event only fires on later changes.
            OnOrientationChanged(DeviceOrientationManager.applicationDeviceOrientation);
            DeviceOrientationManager.onApplicationDeviceOrientationChanged += OnOrientationChanged;
            Close();
        }

        private void OnDestroy()
        {
            DeviceOrientationManager.onApplicationDeviceOrientationChanged -= OnOrientationChanged;
        }

        public void Show()
        {
            m_Animator.SetBool(SHOW_ANIM_PARAM_ID, true);
        }

        public void Close()
        {
            m_Animator.SetBool(SHOW_ANIM_PARAM_ID, false);
        }

        private void OnOrientationChanged(DeviceOrientation deviceOrientation)
        {
            switch (deviceOrientation)
            {
                // Orientations with no listed case, such as FaceUp or FaceDown, keep the last
                // rotation.
                default: return;
                case DeviceOrientation.Unknown:
                case DeviceOrientation.Portrait:
                case DeviceOrientation.PortraitUpsideDown:
                    m_ImageTransform.localRotation = Quaternion.Euler(0, 0, DEFAULT_Z_ANGLE);
                    break;
                case DeviceOrientation.LandscapeLeft:
                    m_ImageTransform.localRotation = Quaternion.Euler(0, 0, LANDSCAPE_LEFT_Z_ANGLE);
                    break;
                case DeviceOrientation.LandscapeRight:
                    m_ImageTransform.localRotation = Quaternion.Euler(0, 0, LANDSCAPE_RIGHT_Z_ANGLE);
                    break;
            }
        }
    }
}
