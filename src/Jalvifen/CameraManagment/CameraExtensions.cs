/*
 * Computes the world-space edges of an orthographic view, either from a Unity Camera or from a
 * CameraController's own position, axes and half-extents, and expresses points in one fixed
 * rotated frame. Each edge is a centre point pushed along the right or up axis by a half-extent.
 * The parameterless overloads use the current position, and the others take any position to test.
 * The Origin methods pass an edge point through RotateCameraPointToOrigin and keep a single axis,
 * giving scalar edge coordinates that CameraLimits compares against its own rotated bounds.
 */
using UnityEngine;

namespace Jalvifen.CameraManagment
{
    /// <summary>
    /// Static camera extensions.
    /// </summary>
    public static class CameraExtensions
    {
        /// <summary>
        /// Inverse of the Euler(30, 225, 0) rotation, computed once. Applying it to a world point
        /// gives that point's coordinates along the rotated frame's right, up and forward axes, so
        /// x and y can be compared like screen-aligned values.
        /// </summary>
        private static readonly Quaternion s_InverseRotation = Quaternion.Inverse(Quaternion.Euler(new Vector3(30f, 225f, 0f)));

        public static Vector3 RotateCameraPointToOrigin(this Vector3 point)
        {
            return s_InverseRotation * point;
        }

        public static Vector3 OrthoCameraWorldRight(this Camera camera)
        {
            return camera.OrthoCameraWorldRight(camera.transform.position);
        }

        public static Vector3 OrthoCameraWorldLeft(this Camera camera)
        {
           return camera.OrthoCameraWorldLeft(camera.transform.position);
        }

        public static Vector3 OrthoCameraWorldUp(this Camera camera)
        {
           return camera.OrthoCameraWorldUp(camera.transform.position);
        }

        public static Vector3 OrthoCameraWorldDown(this Camera camera)
        {
           return camera.OrthoCameraWorldDown(camera.transform.position);
        }

        /// <summary>
        /// Edge point = centre + right axis × half-width, where half-width is orthographicSize ×
        /// aspect. For example, size 5, aspect 1.6, centre at the origin and right = (1, 0, 0)
        /// gives (8, 0, 0). Left, Up and Down mirror this by flipping the sign or by using the up
        /// axis and the half-height.
        /// </summary>
        public static Vector3 OrthoCameraWorldRight(this Camera camera, Vector3 checkPosition)
        {
            return checkPosition + camera.transform.right * camera.OrthoHorizontalSize();
        }

        public static Vector3 OrthoCameraWorldLeft(this Camera camera, Vector3 checkPosition)
        {
            return checkPosition - camera.transform.right * camera.OrthoHorizontalSize();
        }

        public static Vector3 OrthoCameraWorldUp(this Camera camera, Vector3 checkPosition)
        {
            return checkPosition + camera.transform.up * camera.OrthoVerticalSize();
        }

        public static Vector3 OrthoCameraWorldDown(this Camera camera, Vector3 checkPosition)
        {
            return checkPosition - camera.transform.up * camera.OrthoVerticalSize();
        }

        /// <summary>
        /// Same edge arithmetic, but the axes, half-extents and default position are read from the
        /// CameraController instead of from a Camera.
        /// </summary>
        public static Vector3 OrthoCameraWorldRightPoint(this CameraController cc)
        {
            return cc.OrthoCameraWorldRightPoint(cc.cameraPosition);
        }

        public static Vector3 OrthoCameraWorldLeftPoint(this CameraController cc)
        {
            return cc.OrthoCameraWorldLeftPoint(cc.cameraPosition);
        }

        public static Vector3 OrthoCameraWorldUpPoint(this CameraController cc)
        {
            return cc.OrthoCameraWorldUpPoint(cc.cameraPosition);
        }

        public static Vector3 OrthoCameraWorldDownPoint(this CameraController cc)
        {
            return cc.OrthoCameraWorldDownPoint(cc.cameraPosition);
        }

        public static Vector3 OrthoCameraWorldRightPoint(this CameraController cc, Vector3 checkPosition)
        {
            return checkPosition + cc.right * cc.orthoHorizontalSize;
        }

        public static Vector3 OrthoCameraWorldLeftPoint(this CameraController cc, Vector3 checkPosition)
        {
            return checkPosition - cc.right * cc.orthoHorizontalSize;
        }

        public static Vector3 OrthoCameraWorldUpPoint(this CameraController cc, Vector3 checkPosition)
        {
            return checkPosition + cc.up * cc.orthoVerticalSize;
        }

        public static Vector3 OrthoCameraWorldDownPoint(this CameraController cc, Vector3 checkPosition)
        {
            return checkPosition - cc.up * cc.orthoVerticalSize;
        }

        public static float OrthoCameraWorldOriginRight(this CameraController cc)
        {
            return cc.OrthoCameraWorldOriginRight(cc.cameraPosition);
        }

        public static float OrthoCameraWorldOriginLeft(this CameraController cc)
        {
            return cc.OrthoCameraWorldOriginLeft(cc.cameraPosition);
        }

        public static float OrthoCameraWorldOriginUp(this CameraController cc)
        {
            return cc.OrthoCameraWorldOriginUp(cc.cameraPosition);
        }

        public static float OrthoCameraWorldOriginDown(this CameraController cc)
        {
            return cc.OrthoCameraWorldOriginDown(cc.cameraPosition);
        }

        /// <summary>
        /// Keeps the rotated-frame x of the right edge. Left also keeps x, while Up and Down keep
        /// y, so each result is one scalar along the axis that matters for that side.
        /// </summary>
        public static float OrthoCameraWorldOriginRight(this CameraController cc, Vector3 checkPosition)
        {
             return cc.OrthoCameraWorldRightPoint(checkPosition).RotateCameraPointToOrigin().x;
        }

        public static float OrthoCameraWorldOriginLeft(this CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldLeftPoint(checkPosition).RotateCameraPointToOrigin().x;
        }

        public static float OrthoCameraWorldOriginUp(this CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldUpPoint(checkPosition).RotateCameraPointToOrigin().y;
        }

        public static float OrthoCameraWorldOriginDown(this CameraController cc, Vector3 checkPosition)
        {
            return cc.OrthoCameraWorldDownPoint(checkPosition).RotateCameraPointToOrigin().y;
        }

        /// <summary>
        /// orthographicSize is half the view's height in world units, so the full height doubles it
        /// and the full width also scales by aspect. For example, size 5 and aspect 1.6 give 10 by
        /// 16.
        /// </summary>
        public static float OrthoCameraHeight(this Camera camera)
        {
            return camera.orthographicSize * 2f;
        }

        public static float OrthoCameraWidth(this Camera camera)
        {
            return camera.orthographicSize * 2f * camera.aspect;
        }

        /// <summary>
        /// These return half-extents rather than full sizes, and they are what the edge methods
        /// above add to or subtract from the centre.
        /// </summary>
        public static float OrthoVerticalSize(this Camera camera) { return camera.orthographicSize; }
        public static float OrthoHorizontalSize(this Camera camera) { return camera.orthographicSize * camera.aspect; }
    }
}
