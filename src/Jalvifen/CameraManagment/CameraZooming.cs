/*
 * Drives an orthographic camera's zoom from a normalized target in 0 to 1, mapped through a curve
 * between a minimum and maximum size and scaled for screen orientation. Mouse wheel input moves
 * that target and records the pointer position. A coroutine started in Awake then eases the camera
 * size toward the target each frame and shifts this object so the world point under the pointer
 * stays put. Limits, speeds and the curve come from Engine.Settings, and each applied size is
 * posted through MessageKit.
 */
using UnityEngine;
using System.Collections;
using beyond.Inputs;
using Prime31.MessageKit;
using Prime31.MessageKitLite;
using Jalvifen.Framework;
using Jalvifen.Settings;

namespace Jalvifen.CameraManagment
{
    public class CameraZooming : MonoBehaviour
    {
        [SerializeField]
        private Camera _camera;
        /// <summary>
        /// Zoom target in 0 to 1: 0 evaluates the curve at its start and 1 at its end, before the
        /// result is scaled between minZoom and maxZoom.
        /// </summary>
        [SerializeField]
        [UnityEngine.Range(0.0f, 1.0f)]
        private float normalizedZoomValue = 0.0f;
        [SerializeField]
        private AnimationCurve zoomCurve = null;
        [SerializeField]
        private float mouseWheelFactor = 100;
        [SerializeField]
        private float zoomSmoothFactor = 8;

        [SerializeField]
        private float minZoom;

        [SerializeField]
        private float maxZoom;

        private float currentCameraOrthoSize;

        private float prevCameraOrthoSize;

        private bool m_OnPressZoom = false;
        private float m_OnPressZoomTimer;
        private float m_PrevZoom;
        private Vector2 m_PrevCenter;

        /// <summary>
        /// Plane facing the camera's forward direction, fixed once in Awake; rays through the
        /// pointer hit it to find the world point that stays under the pointer.
        /// </summary>
        private Plane       plane;
        private Ray         zoomRay;
        private float       rayHitPointDistance;
        /// <summary>
        /// Screen point to zoom around, or null to resize without moving this object.
        /// </summary>
        private Vector3?     zoomCenterPosition;

        private float   m_LandscapeOrientationFactor = 1;
        /// <summary>
        /// Set to 1 in portrait and to m_LandscapeOrientationFactor in landscape; it multiplies
        /// every computed size.
        /// </summary>
        private float   m_CurrentOrientationFactor = 1;
        private const float   landscapeZoomFactor = 1;

        public bool IsZooming { get; private set; }


        /******* Event functions *******/
        void InitAppSettings()
        {
            // Without settings, the serialized inspector values stay in use.
            if (Engine.Settings == null)
                return;

            mouseWheelFactor = Engine.Settings.Camera.ZoomOrthoSpeedMouse;
            zoomSmoothFactor = Engine.Settings.Camera.ZoomSmoothFactor;
            minZoom = Engine.Settings.Camera.ZoomOrthoMin;
            maxZoom = Engine.Settings.Camera.ZoomOrthoMax;
            zoomCurve = Engine.Settings.Camera.ZoomCurve;
            normalizedZoomValue = Engine.Settings.Camera.InitNormalizedZoomPerDeviceSize;
        }

        void Awake()
        {
            InitAppSettings();

            this.currentCameraOrthoSize = _camera.orthographicSize;
            this.plane = new Plane(_camera.transform.forward, _camera.transform.position + _camera.transform.position * 5f);

            InputManager.onMouseWheelAction += OnMouseWheel;
            DeviceOrientationManager.onScreenOrientationChanged += OnScreenOrientationChanged;

            prevCameraOrthoSize = _camera.orthographicSize;
            // Snaps to the size for InitNormalizedZoomPerDeviceSize, then retargets to the default
            // value, so the coroutine later eases the camera from one to the other (without
            // settings, the inspector value is kept).
            ApplyZoom(false);

            if (Engine.Settings != null)
                normalizedZoomValue = Engine.Settings.Camera.DefaultNormalizedZoomPerDeviceSize;

            StartCoroutine(UpdateZoom());
        }

        void OnDestroy()
        {
            InputManager.onMouseWheelAction -= OnMouseWheel;
            DeviceOrientationManager.onScreenOrientationChanged -= OnScreenOrientationChanged;
        }

        /******* Coroutine functions *******/

        IEnumerator UpdateZoom()
        {
            // Sizes are applied only after this wait (none without settings), while OnMouseWheel
            // may already move the target.
            yield return new WaitForSeconds(Engine.Settings != null ? Engine.Settings.Camera.WaitDurationBeforeCameraFunctionality : 0f);

            while (true)
            {
                ApplyZoom(true);
                
                OnZoomAction();

                yield return null;
            }
        }

        void OnMouseWheel(float magnitude)
        {
            OnPinch(Input.mousePosition, Vector3.zero, magnitude);
        }

        void OnPinch(Vector2 position, Vector2 delta, float magnitude)
        {
            // The step grows with wheel magnitude and shrinks on larger screens: magnitude 0.1
            // with factor 100 on a 1920-wide screen adds 10/1920, about 0.005, before clamping to
            // 0..1.
            this.normalizedZoomValue = Mathf.Clamp(this.normalizedZoomValue + 1 * magnitude * mouseWheelFactor / Mathf.Max(Screen.width, Screen.height), 0, 1);

            this.zoomCenterPosition = position;
        }

        void OnPinchEnd()
        {
            this.zoomCenterPosition = null;

            // Settings decide whether ending a pinch pulls the target back into the default range.
            if (Engine.Settings.Camera.ZoomType != Settings.CameraSettings.CameraZoomType.RestoreOnPinchEnd)
                return;

            this.normalizedZoomValue = getNearestDefaultNormalizedZoomPerDeviceSize(this.normalizedZoomValue);
        }

        void OnTapAction(Vector2 point, bool isUI)
        {
            if (isUI)
                return;

            if (Engine.Settings.Camera.ZoomType != Settings.CameraSettings.CameraZoomType.RestoreOnTap)
                return;

            this.normalizedZoomValue = getNearestDefaultNormalizedZoomPerDeviceSize(this.normalizedZoomValue);
        }

        /// <summary>
        /// Clamps into the default min..max range: with 0.3..0.7, a value of 0.9 becomes 0.7 and
        /// 0.5 is kept.
        /// </summary>
        float getNearestDefaultNormalizedZoomPerDeviceSize(float value)
        {
            if (value < Engine.Settings.Camera.DefaultMinNormalizedZoomPerDeviceSize)
                return Engine.Settings.Camera.DefaultMinNormalizedZoomPerDeviceSize;

            if (value > Engine.Settings.Camera.DefaultMaxNormalizedZoomPerDeviceSize)
                return Engine.Settings.Camera.DefaultMaxNormalizedZoomPerDeviceSize;

            return value;
        }

        void ApplyZoom(bool useSmooth)
        {
            Vector3 pointOffset = Vector3.zero;

            // Records the world point under the pointer before the size changes.
            if (this.zoomCenterPosition != null)
            {
                zoomRay = _camera.ScreenPointToRay((Vector2)this.zoomCenterPosition);

                plane.Raycast(zoomRay, out rayHitPointDistance);
                pointOffset = zoomRay.GetPoint(rayHitPointDistance);
            }

            // Example: min 5, max 10, curve value 0.5 and landscape factor 0.5625 give 7.5 ×
            // 0.5625 ≈ 4.22.
            currentCameraOrthoSize = m_CurrentOrientationFactor * Mathf.Lerp(minZoom, maxZoom, zoomCurve.Evaluate(normalizedZoomValue));

            // Each frame covers the fraction deltaTime*zoomSmoothFactor of the remaining gap,
            // about 13% at 60 fps with factor 8, so the size approaches the target without
            // overshoot; Mathf.Lerp caps the fraction at 1, so a slow frame snaps straight to the
            // target.
            if (useSmooth)
                _camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, currentCameraOrthoSize, Time.deltaTime * zoomSmoothFactor);
            else
                _camera.orthographicSize = currentCameraOrthoSize;

            MessageKit<float>.post(MessageType.OnCameraZoomValueChanged, _camera.orthographicSize);

            if (this.zoomCenterPosition != null)
            {
                zoomRay = _camera.ScreenPointToRay((Vector2)zoomCenterPosition);

                plane.Raycast(zoomRay, out rayHitPointDistance);

                // Moving by the difference between the pointer's new and old hit points keeps the
                // same world point under the pointer after resizing.
                transform.position -= (zoomRay.GetPoint(rayHitPointDistance) - pointOffset);
            }
        }

        void OnZoomAction()
        {
            // The comparison is with last frame's size, so the flag stays true while smoothing
            // continues after input stops.
            if (Mathf.Abs(prevCameraOrthoSize - _camera.orthographicSize) > float.Epsilon)
            {
                IsZooming = true;
            }
            else
            {
                IsZooming = false;
            }

            prevCameraOrthoSize = _camera.orthographicSize;
        }

        void CalculateLandscapeOrientationFactor()
        {
            // Short side over long side, e.g. 1080/1920 = 0.5625, used as the landscape
            // multiplier.
            m_LandscapeOrientationFactor = (float)Mathf.Min(Screen.width, Screen.height) / (float)Mathf.Max(Screen.width, Screen.height);

            OnScreenOrientationChanged(Screen.width > Screen.height ? DeviceOrientationManager.DeviceScreenOrientation.Landscape : DeviceOrientationManager.DeviceScreenOrientation.Portait);
        }

        void OnScreenOrientationChanged(DeviceOrientationManager.DeviceScreenOrientation orientation)
        {
            // Any other orientation value leaves the current factor unchanged.
            switch (orientation)
            {
                case DeviceOrientationManager.DeviceScreenOrientation.Portait:
                    m_CurrentOrientationFactor = 1;
                    break;

                case DeviceOrientationManager.DeviceScreenOrientation.Landscape:

                    m_CurrentOrientationFactor = m_LandscapeOrientationFactor;
                    break;
            }
        }
    }
}
