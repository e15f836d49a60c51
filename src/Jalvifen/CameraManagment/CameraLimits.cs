/*
 * Defines three nested rectangles around this object's position: a safe area, soft limits and hard
 * limits. It then answers how a CameraController's view sits against them. Each rectangle's edges
 * are built from the transform's right and up axes and converted with RotateCameraPointToOrigin,
 * so they compare axis by axis with the controller's rotated edge coordinates. Soft and hard
 * checks return signed overshoot distances, safe-area checks return booleans or a correcting
 * shift, and the inertia methods map the distance to a soft limit onto 0–1.
 */
using UnityEngine;
using Jalvifen.CameraManagment;

namespace Jalvifen.CameraManagment
{
    /// <summary>
    /// Configuration of camera's bounds.
    /// </summary>
    [ExecuteInEditMode]
    public sealed class CameraLimits : MonoBehaviour
    {
        [Header("Safe Area")]
        [SerializeField] private Color m_SafeAreaColor;
        /// <summary>
        /// Full safe-area size in world units; each edge sits half of it away from the transform's
        /// position.
        /// </summary>
        [SerializeField] private float m_Width;
        [SerializeField] private float m_Height;
        [SerializeField] private float m_InnerArea;

        [Header("Soft Limits")]
        [SerializeField] private Color m_SoftLimitsColor;
        /// <summary>
        /// Margins are added to the full size and then halved along with it, so each side moves out
        /// by half a margin. For example, width 20, soft margin 4 and hard margin 2 give
        /// half-widths of 10, 12 and 13.
        /// </summary>
        [SerializeField] private float m_SoftLimitWidthMargin;
        [SerializeField] private float m_SoftLimitHeightMargin;

        [Header("Hard Limits")]
        [SerializeField] private Color m_HardLimitsColor;
        [SerializeField] private float m_HardLimitMargin;

        [Header("Debug")]
        [SerializeField] private bool m_ShowRotatedToOrigin;
        [SerializeField] private bool m_ShowCameras;
        [SerializeField] private CameraController m_Camera;

        [SerializeField] private float m_ZoomLevel = 1f;

        private readonly Quaternion m_RotationVector = Quaternion.Euler(new Vector3(30, 225, 0));

        private float softLimitsWidth { get { return this.m_Width + this.m_SoftLimitWidthMargin; } }
        private float softLimitsHeight { get { return this.m_Height + this.m_SoftLimitHeightMargin; } }
        private float hardLimitsWidth { get { return this.m_Width + this.m_SoftLimitWidthMargin + this.m_HardLimitMargin; } }
        private float hardLimitsHeight { get { return this.m_Height + this.m_SoftLimitHeightMargin + this.m_HardLimitMargin; } }

        /// <summary>
        /// Edge getters recompute from the transform on every access, so moving this object takes
        /// effect immediately. The checks read only x from the left and right edges and only y from
        /// the up and down edges.
        /// </summary>
        private Vector3 softLimitsRight { get { return (this.transform.position + this.transform.right * (this.softLimitsWidth * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 softLimitsLeft { get { return (this.transform.position - this.transform.right * (this.softLimitsWidth * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 softLimitsUp { get { return (this.transform.position + this.transform.up * (this.softLimitsHeight * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 softLimitsDown { get { return (this.transform.position - this.transform.up * (this.softLimitsHeight * 0.5f)).RotateCameraPointToOrigin(); } }

        private Vector3 hardLimitsRight { get { return (this.transform.position + this.transform.right * (hardLimitsWidth * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 hardLimitsLeft { get { return (this.transform.position - this.transform.right * (hardLimitsWidth * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 hardLimitsUp { get { return (this.transform.position + this.transform.up * (hardLimitsHeight * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 hardLimitsDown { get { return (this.transform.position - this.transform.up * (hardLimitsHeight * 0.5f)).RotateCameraPointToOrigin(); } }

        private Vector3 safeAreaRight { get { return (this.transform.position + this.transform.right * (this.m_Width * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 safeAreaLeft { get { return (this.transform.position - this.transform.right * (this.m_Width * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 safeAreaUp { get { return (this.transform.position + this.transform.up * (this.m_Height * 0.5f)).RotateCameraPointToOrigin(); } }
        private Vector3 safeAreaDown { get { return (this.transform.position - this.transform.up * (this.m_Height * 0.5f)).RotateCameraPointToOrigin(); } }

        /// <summary>
        /// Set in Awake, which under ExecuteInEditMode also runs in the editor; with several
        /// instances, the last one to wake wins.
        /// </summary>
        public static CameraLimits instance { get; private set; }

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Positive when the view's right edge lies beyond the soft right limit, and the value is
        /// how far beyond; zero or negative means inside. Every soft and hard check is signed so
        /// that a positive value means overshoot on its own side.
        /// </summary>
        public float IsInSoftLimitRight(CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldOriginRight(checkPosition) - this.softLimitsRight.x;
        }

        public float IsInSoftLimitLeft(CameraController cc, Vector3 checkPosition)
        {
            return this.softLimitsLeft.x - cc.OrthoCameraWorldOriginLeft(checkPosition);
        }

        public float IsInSoftLimitUp(CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldOriginUp(checkPosition) - this.softLimitsUp.y;
        }

        public float IsInSoftLimitDown(CameraController cc, Vector3 checkPosition)
        {
            return this.softLimitsDown.y - cc.OrthoCameraWorldOriginDown(checkPosition);
        }

        public float IsInHardLimitRight(CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldOriginRight(checkPosition) - this.hardLimitsRight.x;
        }

        public float IsInHardLimitLeft(CameraController cc, Vector3 checkPosition)
        {
            return this.hardLimitsLeft.x - cc.OrthoCameraWorldOriginLeft(checkPosition);
        }

        public float IsInHardLimitUp(CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldOriginUp(checkPosition) - this.hardLimitsUp.y;
        }

        public float IsInHardLimitDown(CameraController cc, Vector3 checkPosition)
        {
            return this.hardLimitsDown.y - cc.OrthoCameraWorldOriginDown(checkPosition);
        }

        /// <summary>
        /// Both comparisons are strict, so the view must fit entirely inside, and an edge that
        /// exactly touches the boundary counts as outside.
        /// </summary>
        public bool IsInSafeAreaHorizontal(CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldOriginLeft(checkPosition) > this.safeAreaLeft.x && cc.OrthoCameraWorldOriginRight(checkPosition) < this.safeAreaRight.x;
        }

        public bool IsInSafeAreaVertical(CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldOriginDown(checkPosition) > this.safeAreaDown.y && cc.OrthoCameraWorldOriginUp(checkPosition) < this.safeAreaUp.y;
        }

        /// <summary>
        /// Offset of the controller's position from this object's centre in the rotated frame;
        /// negating it recentres the view.
        /// </summary>
        private Vector3 GetSafeAreaDeltaCenter(CameraController cc)
        {
            return cc.cameraPosition.RotateCameraPointToOrigin() - this.transform.position.RotateCameraPointToOrigin();
        }

        /// <summary>
        /// Returns the rotated-frame x and y shift that brings the view at the controller's current
        /// cameraPosition back inside the safe area. The z component stays zero.
        /// </summary>
        public Vector3 GetNearestSafeAreaDelta(CameraController cc)
        {
            var result = Vector3.zero;

            var deltaCenter = this.GetSafeAreaDeltaCenter(cc);
            // left is positive when the view's left edge is past the safe left edge, and right is
            // negative when the view's right edge is past the safe right edge.
            var left = this.safeAreaLeft.x - cc.OrthoCameraWorldOriginLeft();
            var right = this.safeAreaRight.x - cc.OrthoCameraWorldOriginRight();

            // left > right reduces to view width > safe width, and overshooting on both sides
            // implies the same, so the view is centred instead. For example, with safe x in [-10,
            // 10], a view at [-12, -4] gives left 2 and right 14, so it shifts +2 to [-10, -2]. A
            // view at [-12, 12] gives left 2 and right -2, so it is centred.
            if ((left > 0 && right < 0) || left > right)
            {
                result.x = deltaCenter.x * -1;
            }
            else if (left > 0)
            {
                result.x = left;
            }
            else if (right < 0)
            {
                result.x = right;
            }

            // Vertical counterpart of the block above, with down and up in place of left and
            // right.
            var down = this.safeAreaDown.y - cc.OrthoCameraWorldOriginDown();
            var up = this.safeAreaUp.y - cc.OrthoCameraWorldOriginUp();

            if ((down > 0 && up < 0) || down > up)
            {
                result.y = deltaCenter.y * -1;
            }
            else if (down > 0)
            {
                result.y = down;
            }
            else if (up < 0)
            {
                result.y = up;
            }

            return result;
        }

        /// <summary>
        /// Returns 1 when the view's top edge is at or past the soft upper limit. Otherwise it
        /// ramps linearly from 1 at the limit to 0 at one full height margin away, clamped. For
        /// example, margin 4 and gap 1 give InverseLerp(4, 0, 1) = 0.75.
        /// </summary>
        public float GetNormalizedInertiaUp(CameraController cc)
        {
            var top = this.softLimitsUp.y - cc.OrthoCameraWorldOriginUp();

            if (top <= 0)
            {
                return 1;
            }
            else
            {
                return Mathf.InverseLerp(this.m_SoftLimitHeightMargin, 0f, top);
            }
        }

        /// <summary>
        /// Same ramp for the bottom edge; bot stays positive while the view's bottom is above the
        /// soft lower limit.
        /// </summary>
        public float GetNormalizedInertiaDown(CameraController cc)
        {
            var bot = cc.OrthoCameraWorldOriginDown() - this.softLimitsDown.y;

            if (bot <= 0)
            {
                return 1;
            }
            else
            {
                return Mathf.InverseLerp(this.m_SoftLimitHeightMargin, 0f, bot);
            }
        }

        /// <summary>
        /// The horizontal versions use the width margin in place of the height margin.
        /// </summary>
        public float GetNormalizedInertiaRight(CameraController cc)
        {
            var right = this.softLimitsRight.x - cc.OrthoCameraWorldOriginRight();

            if (right <= 0)
            {
                return 1;
            }
            else
            {
                return Mathf.InverseLerp(this.m_SoftLimitWidthMargin, 0f, right);
            }
        }

        public float GetNormalizedInertiaLeft(CameraController cc)
        {
            var left = cc.OrthoCameraWorldOriginLeft() - this.softLimitsLeft.x;

            if (left <= 0)
            {
                return 1;
            }
            else
            {
                return Mathf.InverseLerp(this.m_SoftLimitWidthMargin, 0f, left);
            }
        }
    }
}
