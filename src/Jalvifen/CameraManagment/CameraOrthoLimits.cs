/*
 * Keeps a rectangle of camera limits, sized MaxLimitX by MaxLimitY and shifted by half the
 * configured offsets, and each frame measures how close the camera's local x and y are to each of
 * its four edges. An edge counts when the camera lies within orthographicSize of it and that
 * edge's callback is subscribed; the callback receives the remaining overlap. After the four
 * checks onLimitUpdate fires, then onNoLimitExited when no edge counted, or onAllLimitExited with
 * the limits center when three or more did. Values come from a CameraOrthoLimitsData when one is
 * assigned or found in Awake, otherwise from the serialized fields.
 */
using System;
using Prime31.MessageKit;
using UnityEngine;

namespace Jalvifen.CameraManagment {
    public class CameraOrthoLimits : MonoBehaviour {
        [Header("Camera")]
        [SerializeField] private GizmoDrawMode cameraViewPortDraw = GizmoDrawMode.Wire;

        [Header("Limits")]
        [SerializeField] private GizmoDrawMode maxLimitsDraw = GizmoDrawMode.Wire;

        [SerializeField] private Camera _camera;
        [SerializeField] private Transform cameraCentralLocation;

        [SerializeField] private float maxLimitX;
        [SerializeField] private float maxLimitY;

        [Header("Offsets")]
        [SerializeField] private float offsetX;
        [SerializeField] private float offsetY;

        /// <summary>
        /// When set, this replaces the four serialized limit and offset fields through the
        /// properties below.
        /// </summary>
        [SerializeField] private CameraOrthoLimitsData cameraOrthoLimitsData;

        private float xFactorSize;
        /// <summary>
        /// Number of edges that counted this frame, from 0 to 4, rebuilt on each Update.
        /// </summary>
        private int limitExited;
        private Vector3 limitsCenter;

        private float MaxLimitX =>
            cameraOrthoLimitsData != null ? cameraOrthoLimitsData.maxLimitX : maxLimitX;

        private float MaxLimitY =>
            cameraOrthoLimitsData != null ? cameraOrthoLimitsData.maxLimitY : maxLimitY;

        /// <summary>
        /// Offsets are halved, so they shift the box by half the stored value; an offsetX of 4
        /// moves it 2 units right.
        /// </summary>
        private float OffsetX => (cameraOrthoLimitsData != null ? cameraOrthoLimitsData.offsetX : offsetX) / 2f;
        private float OffsetY => (cameraOrthoLimitsData != null ? cameraOrthoLimitsData.offsetY : offsetY) / 2f;

        /// <summary>
        /// Worked example: MaxLimitX 20 and a stored offsetX of 4 give RightLimit 10 + 2 = 12 and
        /// LeftLimit -10 + 2 = -8.
        /// </summary>
        private float RightLimit => MaxLimitX / 2 + OffsetX;
        private float LeftLimit => ((MaxLimitX * -1) / 2) + OffsetX;
        private float TopLimit => MaxLimitY / 2 + OffsetY;
        private float BottomLimit => ((MaxLimitY * -1) / 2) + OffsetY;

        public Action<float> onRightLimitExited;
        public Action<float> onLeftLimitExited;
        public Action<float> onTopLimitExited;
        public Action<float> onBottonLimitExited;
        public Action<Vector3> onAllLimitExited;
        public Action onLimitUpdate;
        public Action onNoLimitExited;

        private void Awake() {
            // Falls back to the first CameraOrthoLimitsData in the scene; if none exists the
            // serialized fields stay in use.
            if (cameraOrthoLimitsData == null) {
                cameraOrthoLimitsData = FindObjectOfType<CameraOrthoLimitsData>();
            }

            // The center is computed once here from this transform's position and axes plus the
            // halved offsets, so later movement of this object does not change what
            // onAllLimitExited reports.
            limitsCenter = transform.position + transform.up * OffsetY + transform.right * OffsetX;
        }

        private void Update() {
            xFactorSize = (float)Screen.width / (float)Screen.height;
            // The aspect value above is overwritten, so horizontal edges are tested against the
            // same orthographicSize threshold as vertical ones.
            xFactorSize = 1;
            limitExited = 0;
            // Right and left both test x; the order of these calls is the order in which
            // subscribers receive the edge callbacks within a frame.
            limitExited += checkLimits(_camera.transform.localPosition.x, RightLimit, xFactorSize,
                onRightLimitExited);
            limitExited +=
                checkLimits(_camera.transform.localPosition.x, LeftLimit, xFactorSize, onLeftLimitExited);
            limitExited += checkLimits(_camera.transform.localPosition.y, TopLimit, 1, onTopLimitExited);
            limitExited +=
                checkLimits(_camera.transform.localPosition.y, BottomLimit, 1, onBottonLimitExited);
            if (onLimitUpdate != null) {
                onLimitUpdate();
            }
            if (limitExited == 0) {
                if (onNoLimitExited != null) {
                    onNoLimitExited();
                }
            }

            // More than two means at least three of the four edges are within reach, as when the
            // limit box is smaller than the view.
            if (limitExited > 2) {
                if (onAllLimitExited != null) {
                    onAllLimitExited(limitsCenter);
                }
            }
        }

        /// <summary>
        /// Returns 1 when the camera is closer than orthographicSize times axisFactor to the edge,
        /// from either side because the distance is absolute, and passes the overlap to the
        /// callback. Example: size 5, an edge at 12 and the camera at 9 give a distance of 3 and an
        /// overlap of 2. With no subscriber it returns 0 even when the camera is close, so that
        /// edge never counts.
        /// </summary>
        private int checkLimits(float cameraValue, float limitValue, float axisFactor,
            Action<float> onLimitExitedAction) {
            var distanceThreshold = _camera.orthographicSize * axisFactor;

            var distance = Mathf.Abs(limitValue - cameraValue);
            if (distance < distanceThreshold && onLimitExitedAction != null) {
                onLimitExitedAction(distanceThreshold - distance);
                return 1;
            }

            return 0;
        }

        private void OnDrawGizmos() {
            // Camera View Port
            Gizmos.matrix = _camera.transform.localToWorldMatrix;
            // In edit mode the aspect ratio is read from the screen so the viewport box gets its
            // width; during play it keeps the value Update set, which is 1.
            if (!Application.isPlaying) {
                xFactorSize = (float)Screen.width / (float)Screen.height;
            }

            Gizmos.color = Color.blue;
            // This marker is drawn in the camera's local space: a 2-unit wire cube and a 40-unit
            // crosshair at z 1.
            Gizmos.DrawWireCube(Vector3.forward, Vector3.one * 2);
            Gizmos.DrawLine(new Vector3(0, 20, 1), new Vector3(0, -20, 1));
            Gizmos.DrawLine(new Vector3(20, 0, 1), new Vector3(-20, 0, 1));
            switch (cameraViewPortDraw) {
                case GizmoDrawMode.Solid:
                    Gizmos.color = Color.blue;
                    Gizmos.DrawCube(Vector3.forward * 0.5f,
                        new Vector3(_camera.orthographicSize * 2 * xFactorSize, _camera.orthographicSize * 2,
                            1));
                    break;
                case GizmoDrawMode.Transparent:
                    Gizmos.color = new Color(0, 0, 1, 0.5f);
                    Gizmos.DrawCube(Vector3.forward * 0.5f,
                        new Vector3(_camera.orthographicSize * 2 * xFactorSize, _camera.orthographicSize * 2,
                            1));
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawWireCube(Vector3.forward * 0.5f,
                        new Vector3(_camera.orthographicSize * 2 * xFactorSize, _camera.orthographicSize * 2,
                            1));
                    break;
                case GizmoDrawMode.Wire:
                    Gizmos.color = new Color(0, 0, 1, 0.5f);
                    Gizmos.DrawWireCube(Vector3.forward * 0.5f,
                        new Vector3(_camera.orthographicSize * 2 * xFactorSize, _camera.orthographicSize * 2,
                            1));
                    break;
            }

            // Camera Limits
            Gizmos.matrix = cameraCentralLocation.localToWorldMatrix;
            Gizmos.color = Color.red;
            switch (maxLimitsDraw) {
                case GizmoDrawMode.Transparent:
                    Gizmos.color = new Color(1, 0, 0, 0.5f);
                    Gizmos.DrawCube(new Vector3(OffsetX, OffsetY, 0.5f), new Vector3(MaxLimitX, MaxLimitY, 10));
                    Gizmos.color = Color.red;
                    Gizmos.DrawWireCube(new Vector3(OffsetX, OffsetY, 0.5f), new Vector3(MaxLimitX, MaxLimitY, 10));
                    break;
                case GizmoDrawMode.Solid:
                    Gizmos.DrawCube(new Vector3(OffsetX, OffsetY, 0.5f), new Vector3(MaxLimitX, MaxLimitY, 10));
                    break;
                case GizmoDrawMode.Wire:
                    Gizmos.DrawWireCube(new Vector3(OffsetX, OffsetY, .5f), new Vector3(MaxLimitX, MaxLimitY, 10));
                    break;
            }

            // Resetting the matrix keeps later gizmo drawing out of cameraCentralLocation's space.
            Gizmos.matrix = Matrix4x4.identity;
        }

        /// <summary>
        /// None matches no case in either switch, so that part is not drawn.
        /// </summary>
        private enum GizmoDrawMode {
            None = 0,
            Wire = 1,
            Solid = 2,
            Transparent = 3,
        }
    }
}
