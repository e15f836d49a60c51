/*
 * Defines nested camera bounds around this object's local position: a hard rectangle, a soft
 * rectangle inset from it and an inner soft rectangle inset further. It exposes its edges as
 * properties and itself as a static instance that the camera controller reads. It also tests
 * whether a view fits the hard or soft rectangle.
 */
using UnityEngine;

namespace beyond.Tests.CameraTest{
   
    public class CameraLimits: MonoBehaviour
    {
        [Header("Hard Limits")]
        [SerializeField] Color m_HardLimitsColor;
        [SerializeField] float m_Width;
        [SerializeField] float m_Height;

        [Header("Soft Limits")]
        [SerializeField] Color m_SoftLimitsColor;
        [SerializeField] float m_Padding;

        [SerializeField] Color m_TargetLimitsColor;
        [SerializeField] float m_InnerPadding;

        /// <summary>
        /// Set in Awake, so readers must wait until after Awake has run. If several exist, the last
        /// to wake wins.
        /// </summary>
        public static CameraLimits instance { get; private set; }
        
        void Awake()
        {
            instance = this;
        }

        public float hardMinX
        {
            // The hard rectangle is centred on localPosition. Example: x = 0 and width 20 give
            // hard x bounds of -10 to 10.
            get { return transform.localPosition.x - m_Width*0.5f; }
        }

        public float hardMaxX
        {
            get { return transform.localPosition.x + m_Width*0.5f; }
        }

        public float hardMinY
        {
            get { return transform.localPosition.y - m_Height*0.5f; }
        }

        public float hardMaxY
        {
            get { return transform.localPosition.y  +  m_Height*0.5f; }
        }

        public float softMinX
        {
            // Each side is inset by half the padding. Example: padding 4 moves -10 and 10 to -8
            // and 8.
            get { return hardMinX + m_Padding*0.5f; }
        }
        public float softMaxX
        {
            get { return hardMaxX - m_Padding*0.5f; }
        }
        public float softMinY
        {
            get { return hardMinY + m_Padding*0.5f; }
        }
        public float softMaxY
        {
            get { return hardMaxY - m_Padding*0.5f; }
        }

        public float innerSoftMinX
        {
            // A further inset by half of m_InnerPadding. Example: inner padding 2 moves -8 and 8
            // to -7 and 7.
            get { return softMinX  + m_InnerPadding*0.5f; }
        }
        public float innerSoftMaxX
        {
            get { return softMaxX - m_InnerPadding*0.5f; }
        }
        public float innerSoftMinY
        {
            get { return softMinY + m_InnerPadding*0.5f; }
        }
        public float innerSoftMaxY
        {
            get { return softMaxY - m_InnerPadding*0.5f; }
        }
        
        
        public float maxAvailableCameraOrthoSize
        {
            get
            {
                // Picks the axis from the screen shape and subtracts the full inner padding from the
                // soft rectangle's half-extent. Example: soft x bounds 42 to 58 and m_InnerPadding 2
                // give 6 in portrait.
                return Screen.height > Screen.width ? // Potrait
                    (softMaxX - softMinX) * 0.5f - m_InnerPadding :
                    (softMaxY - softMinY) * 0.5f - m_InnerPadding;
            }
        }

        public bool CheckHardLimits(Camera _camera)
        {
            
            // Compares the camera's vertical half-size and aspect-scaled horizontal half-size with
            // the hard rectangle.
            return CheckHardLimits(_camera.transform.localPosition, _camera.OrthoVerticalSize(),_camera.OrthoHorizontalSize());
        }

        bool CheckHardLimits(Vector3 position,float orthoSizeY,float orthoSizeX)
        {
            // Returns false as soon as any view edge crosses a hard edge. Touching an edge exactly
            // still passes.
            if (position.x + orthoSizeX > hardMaxX)
            {
                return false;
            }

            if (position.x - orthoSizeX < hardMinX)
            {
                return false;
            }

            if (position.y + orthoSizeY > hardMaxY)
            {
                return false;
            }

            if (position.y - orthoSizeY < hardMinY)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same edge test as CheckHardLimits, but against the soft rectangle.
        /// </summary>
        public bool CheckSoftLimits(Vector3 position,float orthoSizeY,float orthoSizeX)
        {
            if (position.x + orthoSizeX > softMaxX)
            {
                return false;
            }

            if (position.x - orthoSizeX < softMinX)
            {
                return false;
            }

            if (position.y + orthoSizeY > softMaxY)
            {
                return false;
            }

            if (position.y - orthoSizeY < softMinY)
            {
                return false;
            }

            return true;
        }

        public Vector3 GetCenterCameraPosition(Transform cameraTransform)
        {
            // Plane through the camera, at right angles to its view direction.
            var plane = new Plane(cameraTransform.forward, cameraTransform.position);

            var direction =  cameraTransform.forward*-1f;
            
            // Casts backward from the limits centre along the camera's view axis. Plane.Raycast is
            // false when the ray is parallel to the plane or meets it only behind its origin.
            if(plane.Raycast(new Ray(transform.position, direction) , out var distance))
            {
                return transform.position + direction  * distance;
            }else
            {
                Debug.LogError("Camera and limits are perpedicular!");
            }

            // The camera's own position is returned when no hit is found.
            return cameraTransform.position;
        }
    }
}
