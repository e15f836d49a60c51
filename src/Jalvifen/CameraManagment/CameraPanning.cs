/*
 * Pans the camera by dragging. Each drag event casts rays through the current and previous screen
 * points onto colliders in panningLayerMask and moves this transform by the opposite of the world
 * displacement between the two hits. It also handles CameraOrthoLimits edge events: near an edge
 * it scales drag speed down with an inertia curve, and while no drag is in progress it pushes the
 * camera back inward at a rebound speed taken from settings. When three or more edges are near, it
 * glides toward the limits center instead, and a CompleteLevel message turns dragging off.
 */
using beyond.Inputs;
using Prime31.MessageKit;
using static Jalvifen.Framework.Engine;
using UnityEngine;

namespace Jalvifen.CameraManagment {
    public class CameraPanning : MonoBehaviour {
        [SerializeField] private Camera _camera;
        [SerializeField] private LayerMask panningLayerMask;

        [SerializeField] private CameraOrthoLimits cameraOrthoLimits;
        public System.Action<Vector3> onCameraPanning;
        /// <summary>
        /// Set by rebound and centering moves and cleared by onLimitUpdate, which fires after the
        /// edge callbacks. Only centering fires after that, so it alone leaves this set between
        /// frames; while it is set, drag input is ignored.
        /// </summary>
        private bool isAutoMoving = false;
        /// <summary>
        /// Cleared by the CompleteLevel message, and nothing here sets it back.
        /// </summary>
        private bool isActivated = true;
        /// <summary>
        /// False only between drag begin and drag end, so rebound pushes happen only while the user
        /// is not dragging.
        /// </summary>
        private bool isRebounding = true;
        /// <summary>
        /// Per-axis multipliers on the drag delta, where 1 means full speed; both are reset to 1
        /// when no edge is near.
        /// </summary>
        private float horizontalInertiaDragSpeed = 1;
        private float verticalInertiaDragSpeed = 1;

        private RaycastHit hitInfo;
        private RaycastHit hitPrevInfo;

        private void Awake() {
            MessageKit.addObserver(MessageType.CompleteLevel, deactivatePanning);
            InputManager.onDragBegin += disableRebound;
            InputManager.onDragEnd += enableRebound;
            InputManager.onDragAction += MoveCamera;

            // Inertia handlers are added before rebound handlers, so within one edge event the
            // drag scale is updated before the rebound move.
            cameraOrthoLimits.onLeftLimitExited += addHorizontalInertia;
            cameraOrthoLimits.onRightLimitExited += addHorizontalInertia;
            cameraOrthoLimits.onTopLimitExited += addVerticalInertia;
            cameraOrthoLimits.onBottonLimitExited += addVerticalInertia;

            cameraOrthoLimits.onLeftLimitExited += reboundLeft;
            cameraOrthoLimits.onRightLimitExited += reboundRight;
            cameraOrthoLimits.onTopLimitExited += reboundTop;
            cameraOrthoLimits.onBottonLimitExited += reboundBottom;

            cameraOrthoLimits.onLimitUpdate += DisableAutoMove;
            cameraOrthoLimits.onAllLimitExited += moveCameraToCenter;
            cameraOrthoLimits.onNoLimitExited += noLimitExited;
        }

        private void OnDestroy() {
            MessageKit.removeObserver(MessageType.CompleteLevel, deactivatePanning);
            InputManager.onDragBegin -= disableRebound;
            InputManager.onDragEnd -= enableRebound;
            InputManager.onDragAction -= MoveCamera;

            cameraOrthoLimits.onLeftLimitExited -= addHorizontalInertia;
            cameraOrthoLimits.onRightLimitExited -= addHorizontalInertia;
            cameraOrthoLimits.onTopLimitExited -= addVerticalInertia;
            cameraOrthoLimits.onBottonLimitExited -= addVerticalInertia;

            cameraOrthoLimits.onLeftLimitExited -= reboundLeft;
            cameraOrthoLimits.onRightLimitExited -= reboundRight;
            cameraOrthoLimits.onTopLimitExited -= reboundTop;
            cameraOrthoLimits.onBottonLimitExited -= reboundBottom;

            cameraOrthoLimits.onLimitUpdate -= DisableAutoMove;
            cameraOrthoLimits.onAllLimitExited -= moveCameraToCenter;
            cameraOrthoLimits.onNoLimitExited -= noLimitExited;
        }

        /// <summary>
        /// Each rebound moves in local space away from its edge by ReboundSpeed(overlap) times
        /// frame time, so its speed depends on how deep the camera sits within the threshold.
        /// </summary>
        private void reboundLeft(float distance) {
            if (isRebounding) {
                MoveCamera(Vector3.right, Jalvifen.Framework.Engine.Settings.Camera.ReboundSpeed(distance) * Time.deltaTime);
            }
        }

        private void reboundRight(float distance) {
            if (isRebounding) {
                MoveCamera(Vector3.left, Jalvifen.Framework.Engine.Settings.Camera.ReboundSpeed(distance) * Time.deltaTime);
            }
        }

        private void reboundBottom(float distance) {
            if (isRebounding) {
                MoveCamera(Vector3.up, Jalvifen.Framework.Engine.Settings.Camera.ReboundSpeed(distance) * Time.deltaTime);
            }
        }

        private void reboundTop(float distance) {
            if (isRebounding) {
                MoveCamera(Vector3.down, Jalvifen.Framework.Engine.Settings.Camera.ReboundSpeed(distance) * Time.deltaTime);
            }
        }

        /// <summary>
        /// Divides the overlap by InertiaMaxLimit, and Mathf.Lerp clamps the result. An overlap of
        /// 0 evaluates the curve at 1, an overlap at or beyond InertiaMaxLimit evaluates it at 0,
        /// and half the limit evaluates it at 0.5. Left and right share this value, so the last
        /// edge fired in a frame sets it.
        /// </summary>
        private void addHorizontalInertia(float distance) {
            var inertiaForce = distance / Jalvifen.Framework.Engine.Settings.Camera.InertiaMaxLimit;
            horizontalInertiaDragSpeed =
                Jalvifen.Framework.Engine.Settings.Camera.InertiaDragSpeedCurve.Evaluate(
                    Mathf.Lerp(1f, 0, inertiaForce));
        }

        private void addVerticalInertia(float distance) {
            var inertiaForce = distance / Jalvifen.Framework.Engine.Settings.Camera.InertiaMaxLimit;
            verticalInertiaDragSpeed =
                Jalvifen.Framework.Engine.Settings.Camera.InertiaDragSpeedCurve.Evaluate(
                    Mathf.Lerp(1f, 0, inertiaForce));
        }

        /// <summary>
        /// Restores full drag speed only in frames where no edge counted at all.
        /// </summary>
        private void noLimitExited() {
            horizontalInertiaDragSpeed = 1;
            verticalInertiaDragSpeed = 1;
        }

        private void enableRebound(Vector2 position) {
            isRebounding = true;
        }

        private void disableRebound(Vector2 position) {
            isRebounding = false;
        }

        /// <summary>
        /// Each call covers a fraction, deltaTime times MoveToCenterSmoothSpeedFactor, of the
        /// remaining world-space gap, so the approach slows as it nears the center.
        /// </summary>
        private void moveCameraToCenter(Vector3 center) {
            isAutoMoving = true;
            transform.position = Vector3.Lerp(transform.position, center,
                Time.deltaTime * Jalvifen.Framework.Engine.Settings.Camera.MoveToCenterSmoothSpeedFactor);
        }

        private void deactivatePanning() {
            isActivated = false;
        }

        private void DisableAutoMove() {
            isAutoMoving = false;
        }

        /// <summary>
        /// Rebound step: it shifts the local position directly and marks the camera as auto-moving.
        /// </summary>
        private void MoveCamera(Vector3 localDirection, float distance) {
            isAutoMoving = true;
            transform.localPosition += localDirection * distance;
        }

        /// <summary>
        /// Pinch input is handled as a plain drag, and the magnitude is ignored.
        /// </summary>
        private void MoveCameraOnPinch(Vector2 currentPosition, Vector2 deltaPosition, float magnitude) {
            MoveCamera(currentPosition, deltaPosition, false);
        }

        private void MoveCamera(Vector2 currentPosition, Vector2 deltaPosition, bool isUI) {
            if (!isActivated) {
                return;
            }

            if (isAutoMoving) {
                return;
            }

            // Scaling the delta before building the previous ray shrinks the world displacement,
            // so near an edge the same finger motion pans less.
            deltaPosition.Scale(new Vector2(horizontalInertiaDragSpeed, verticalInertiaDragSpeed));
            var ray = _camera.ScreenPointToRay(currentPosition);
            var prevRay = _camera.ScreenPointToRay(currentPosition - deltaPosition);

            // Both rays must hit. The && skips the second cast when the first misses, and a miss
            // leaves the camera where it is.
            var hit =
                Physics.Raycast(ray, out hitInfo, Mathf.Infinity, panningLayerMask) &&
                Physics.Raycast(prevRay, out hitPrevInfo, Mathf.Infinity, panningLayerMask);

            if (hit) {
                // Example: a current hit at (5,0,0) and a previous hit at (3,0,0) give a
                // difference of (2,0,0), so the camera moves -2 in x and the scene follows the
                // pointer.
                var difference = hitInfo.point - hitPrevInfo.point;
                transform.position = transform.position - difference;
                if (onCameraPanning != null) {
                    onCameraPanning(difference);
                }
            }
        }
    }
}
