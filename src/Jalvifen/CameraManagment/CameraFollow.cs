/*
 * Keeps the camera trailing a target across the camera's own plane, but only after a
 * CameraTargetTracking reports that the target has left its safe area. Awake finds the target,
 * builds the tracker and subscribes to input and tracker events. Those handlers flip isPanning and
 * isFollowing, which LateUpdate reads each frame. Dragging, pinching or zooming cancels following,
 * a level-completion message switches the component off, and OnDestroy removes every subscription.
 */
using Prime31.MessageKit;
using Jalvifen.CameraManagment;
using beyond.Inputs;
using beyond.MathTools;
using UnityEngine;

namespace Jalvifen.CameraManagment
{
    public class CameraFollow : MonoBehaviour
    {
        /// <summary>
        /// When not assigned in the inspector, this falls back to the parent of the object tagged
        /// Player.
        /// </summary>
        [SerializeField] private Transform target;
        [SerializeField] private CameraZooming cameraZooming;
        private CameraTargetTracking cameraTargetTracking;

        [SerializeField] private float smooth = 1.0f;

        private bool isFollowing;
        private bool isPanning;

        private Vector3 targetPosition;
        private Vector3 offset;


        private bool isActivated = true;


        void Awake()
        {
            MessageKit.addObserver(MessageType.CompleteLevel, deactivateFollowing);

            if (target == null)
                target = GameObject.FindGameObjectWithTag("Player")?.transform.parent;

            // Without a target, Awake stops here, so no tracker exists and no events are hooked.
            // LateUpdate and OnDestroy both tolerate this state.
            if (target == null)
            {
                Debug.LogError("Player is missing!");
                return;
            }

            cameraTargetTracking = new CameraTargetTracking(GetComponent<Camera>(), target, Jalvifen.Framework.Engine.Settings.Camera.CameraSafeAreaPadding);

            // The engine setting overwrites the inspector value.
            smooth = Jalvifen.Framework.Engine.Settings.Camera.FollowSmoothFactor;
            offset = Vector3.zero;

            // Projects the target onto the plane that passes through the camera and has the
            // camera's forward axis as its normal, so the result sits at the camera's depth.
            targetPosition = Math3D.ProjectPointOnPlane(transform.forward, transform.position, target.position) + offset;

            InputManager.onDragBegin += SetPanningOn;
            InputManager.onDragEnd += SetPanningOff;
            InputManager.onPinchBegin += SetPanningOn;
            InputManager.onPinchEnd += SetPanningOff;
            cameraTargetTracking.onTargetOutOfSafeAreaBegin += SetFollowingOn;
            cameraTargetTracking.onTargetOutOfSafeAreaEnd += SetFollowingOff;
            cameraTargetTracking.onTargetOutOfSafeArea += SetFollowingOn;
        }

        private void OnDestroy()
        {
            MessageKit.removeObserver(MessageType.CompleteLevel, deactivateFollowing);

            InputManager.onDragBegin -= SetPanningOn;
            InputManager.onDragEnd -= SetPanningOff;
            InputManager.onPinchBegin -= SetPanningOn;
            InputManager.onPinchEnd -= SetPanningOff;

            if (cameraTargetTracking == null)
                return;

            cameraTargetTracking.onTargetOutOfSafeAreaBegin -= SetFollowingOn;
            cameraTargetTracking.onTargetOutOfSafeAreaEnd -= SetFollowingOff;
            cameraTargetTracking.onTargetOutOfSafeArea -= SetFollowingOn;
        }

        private void SetPanningOn(Vector2 position) { SetPanningOn(); }
        private void SetPanningOff(Vector2 position) { SetPanningOff(); }


        private void SetPanningOn() { isPanning = true; }
        private void SetPanningOff() { isPanning = false; }

        private void SetFollowingOn() { isFollowing = true; }
        private void SetFollowingOff() { isFollowing = false; }


        void LateUpdate()
        {
            if (!isActivated) { return; }
            if (target == null) return;

            // Updating the tracker first lets its safe-area events set or clear isFollowing before
            // this frame's decision below.
            cameraTargetTracking.Update();

            // Panning or zooming takes priority and drops following. Following resumes only when
            // the tracker again reports the target outside the safe area.
            if (isPanning || cameraZooming.IsZooming)
            {
                isFollowing = false;
                return;
            }

            // While idle, the offset is reset to the camera's current displacement from the
            // projected target, so targetPosition equals the current position and the Lerp does
            // not move the camera. Once following starts, the offset is frozen and the camera
            // chases the target while keeping that framing.
            if (!isFollowing) { UpdateOffset(); }
            targetPosition = Math3D.ProjectPointOnPlane(transform.forward, transform.position, target.position) + offset;
            // Each frame covers deltaTime × smooth of the remaining gap, for example 0.02 × 5 =
            // 10%. Lerp clamps the factor at 1, so a long frame snaps straight to the target.
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * smooth);
        }

        private void UpdateOffset()
        {
            offset = transform.position - Math3D.ProjectPointOnPlane(transform.forward, transform.position, target.position);
        }

        private void OnDrawGizmos()
        {
            if (cameraTargetTracking == null)
                return;

            cameraTargetTracking.OnDrawGizmos(2);
        }

        private void deactivateFollowing()
        {
            isActivated = false;
        }
    }
}
