/*
 * Watches where a target falls in a camera's viewport and reports when it leaves or re-enters a
 * safe area inset from every edge by safeAreaPaddingPercentage. Its owner constructs it and calls
 * Update each frame. Update first checks whether the target is beyond the inset and still moving
 * outward, then whether it lies fully inside, and raises onTargetOutOfSafeAreaBegin or
 * onTargetOutOfSafeAreaEnd only when TargetState changes. OnDrawGizmos draws the safe area in the
 * camera's space at a depth the caller chooses.
 */
using beyond.MathTools;
using UnityEngine;

namespace Jalvifen.CameraManagment {
    public class CameraTargetTracking {
        public System.Action onTargetOutOfSafeAreaBegin;
        public System.Action onTargetOutOfSafeArea;
        public System.Action onTargetOutOfSafeAreaEnd;

        [Header("Camera")]
        [SerializeField]
        private GizmoDrawMode cameraSafeAreDrawMode = GizmoDrawMode.Wire;

        [SerializeField] private Camera _camera;
        [SerializeField] private Transform target;
        [SerializeField, Range(0f, 100f)] private float safeAreaPaddingPercentage = 10f;

        private float xFactorSize;
        /// <summary>
        /// Viewport position from the previous movement check, used to tell outward motion from
        /// inward motion.
        /// </summary>
        private Vector3 targetViewPortPositionPrev;
        private Vector3 targetViewPortPosition;
        private TargetState targetState;
        private Vector3 m_offset;

        public CameraTargetTracking(Camera _camera, Transform target, float safeAreaPaddingPercentage) {
            this._camera = _camera;
            this.target = target;
            this.safeAreaPaddingPercentage = safeAreaPaddingPercentage;
            // Seeding the previous position makes the first Update measure motion from
            // construction time.
            targetViewPortPositionPrev = _camera.WorldToViewportPoint(target.position);
        }

        public void Update() {
            if (IsTargetOutOfSafeAreaOnMoving) {
                // Begin fires only on entering this state from None or InSafeRange, so a target
                // that keeps moving outward raises it once.
                switch (targetState) {
                    case TargetState.None:
                    case TargetState.InSafeRange:
                        if (onTargetOutOfSafeAreaBegin != null) {
                            onTargetOutOfSafeAreaBegin();
                        }

                        break;
                }

                targetState = TargetState.OutOfSafeRange;
            }

            // A target in the padding band that is not moving outward satisfies neither check, so
            // the state stays as it was.
            if (IsTargetInSafeArea) {
                // End also fires from None, so a target inside the safe area on the first Update
                // raises it once.
                switch (targetState) {
                    case TargetState.None:
                    case TargetState.OutOfSafeRange:
                        if (onTargetOutOfSafeAreaEnd != null) {
                            onTargetOutOfSafeAreaEnd();
                        }

                        break;
                }

                targetState = TargetState.InSafeRange;
            }
        }

        /// <summary>
        /// Reading this updates targetViewPortPositionPrev, so it must be read once per frame; a
        /// second read would compare the frame with itself, see no motion and return false.
        /// </summary>
        bool IsTargetOutOfSafeAreaOnMoving {
            get {
                var outOfSafeArea = false;
                targetViewPortPosition = _camera.WorldToViewportPoint(target.position);
                // The upper bound comes from MathExtension.PercentAddition and the lower bound is
                // the percentage over 100. A padding of 10 puts the lower bound at 0.1 in viewport
                // units, where 0 and 1 are the view edges.
                if (targetViewPortPosition.x >
                    MathExtension.PercentAddition(1f, safeAreaPaddingPercentage * -1) &&
                    targetViewPortPosition.x - targetViewPortPositionPrev.x > 0) {
                    outOfSafeArea = true;
                }
                else if (targetViewPortPosition.x < safeAreaPaddingPercentage / 100 &&
                         targetViewPortPosition.x - targetViewPortPositionPrev.x < 0) {
                    outOfSafeArea = true;
                }

                if (targetViewPortPosition.y >
                    MathExtension.PercentAddition(1f, safeAreaPaddingPercentage * -1) &&
                    targetViewPortPosition.y - targetViewPortPositionPrev.y > 0) {
                    outOfSafeArea = true;
                }
                else if (targetViewPortPosition.y < safeAreaPaddingPercentage / 100 &&
                         targetViewPortPosition.y - targetViewPortPositionPrev.y < 0) {
                    outOfSafeArea = true;
                }

                targetViewPortPositionPrev = targetViewPortPosition;
                return outOfSafeArea;
            }
        }

        /// <summary>
        /// The bounds are inclusive, so a target lying exactly on a bound counts as inside.
        /// </summary>
        bool IsTargetInSafeArea {
            get {
                targetViewPortPosition = _camera.WorldToViewportPoint(target.position);
                var maxLimit = MathExtension.PercentAddition(1f, safeAreaPaddingPercentage * -1);
                var minLimit = safeAreaPaddingPercentage / 100;
                if (targetViewPortPosition.x > maxLimit) {
                    return false;
                }

                if (targetViewPortPosition.x < minLimit) {
                    return false;
                }

                if (targetViewPortPosition.y > maxLimit) {
                    return false;
                }

                if (targetViewPortPosition.y < minLimit) {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Draws in the camera's local space, using the current screen aspect for the width and
        /// shrinking both sides by the same negative padding percentage as the bounds.
        /// </summary>
        public void OnDrawGizmos(float zPosition) {
            // Camera View Port
            Gizmos.matrix = _camera.transform.localToWorldMatrix;
            xFactorSize = (float)Screen.width / (float)Screen.height;

            var width = MathExtension.PercentAddition(_camera.orthographicSize * 2 * xFactorSize,
                safeAreaPaddingPercentage * -1);
            var height =
                MathExtension.PercentAddition(_camera.orthographicSize * 2,
                    safeAreaPaddingPercentage * -1);

            var size = new Vector3(width, height, 1);
            switch (cameraSafeAreDrawMode) {
                case GizmoDrawMode.Solid:
                    Gizmos.color = Color.green;
                    Gizmos.DrawCube(Vector3.forward * zPosition, size);
                    break;
                case GizmoDrawMode.Transparent:
                    Gizmos.color = new Color(0, 1, 0, 0.5f);
                    Gizmos.DrawCube(Vector3.forward * zPosition, size);
                    Gizmos.color = Color.cyan;
                    Gizmos.DrawWireCube(Vector3.forward * zPosition, size);
                    break;
                case GizmoDrawMode.Wire:
                    Gizmos.color = new Color(0, 1, 0, 0.5f);
                    Gizmos.DrawWireCube(Vector3.forward * zPosition, size);
                    break;
            }
        }

        private enum GizmoDrawMode {
            None = 0,
            Wire = 1,
            Solid = 2,
            Transparent = 3,
        }

        /// <summary>
        /// None is the state before the first Update that finds the target either inside or moving
        /// out.
        /// </summary>
        private enum TargetState {
            None = 0,
            OutOfSafeRange = 1,
            InSafeRange = 2,
        }
    }
}
