/*
 * Drives an orthographic player camera through a small state machine held in the m_CurrentState
 * delegate. Update calls that delegate once per frame, then copies the resulting m_CameraPosition
 * and m_CameraOrthographicSize onto the camera. Start points the delegate at InitState, which
 * hands over to FollowState. Drag and pinch input switches it to PanningZoomState, and releasing
 * input or a death zone switches it to ReboundStateOnEnter, which settles into IdleState or
 * FollowState. Path and hint messages wake Idle back into Follow. CameraLimits supplies the
 * safe-area tests, resistance factors and rebound offsets, and the right, up and drag-delta
 * properties remap camera axes to screen axes for the current orientation.
 */
using System;
using beyond.Inputs;
using Prime31.MessageKit;
using Jalvifen.Framework;
using Jalvifen.UI;
using UnityEngine;

namespace Jalvifen.CameraManagment
{
    public class CameraController : MonoBehaviour
    {
        [SerializeField]
        Camera m_PlayerCamera;

        /// <summary>
        /// Only colliders on these layers are hit by the drag raycasts in OnDragAction; a drag
        /// whose rays miss them leaves m_DragDelta unchanged.
        /// </summary>
        [SerializeField]
        LayerMask m_PanningLayerMask;

        /// <summary>
        /// When assigned, CameraRotationBasedOnDeviceOrientation reads the orientation from it and
        /// returns before setting any camera rotation.
        /// </summary>
        [SerializeField]
        DeviceOrientationRotationUI m_DeviceOrientationHelper;

        /// <summary>
        /// When true and Engine.Settings exists, Start replaces the serialized m_CameraSettings
        /// with the engine's camera settings.
        /// </summary>
        [Header("Camera Settings")]
        [SerializeField]
        bool m_UseEngineSettings = true;

        [SerializeField]
        CameraSettings m_CameraSettings;

        /// <summary>
        /// Read in both OnEnable and OnDisable to decide whether the input handlers are added and
        /// removed, so the two stay paired only if it keeps its value while the component is
        /// enabled.
        /// </summary>
        [Header("Overriding Settings")]
        [SerializeField]
        bool m_DisablePanningAndZooming;

        /// <summary>
        /// m_CameraOrientation selects the axis remapping used by right, up, the ortho sizes and
        /// the drag deltas; it is rewritten from the device orientation only when a helper is
        /// assigned.
        /// </summary>
        [Header("Debugging")]

        [SerializeField]
        CameraOrientation m_CameraOrientation;

        /// <summary>
        /// Mirrors which state method ran last, for display; the code branches on m_CurrentState,
        /// not on this.
        /// </summary>
        [SerializeField]
        State m_State;

        [SerializeField]
        Vector3 m_PlayerViewportPosition;

        [SerializeField]
        bool m_ShowFollowSafeArea;

        /// <summary>
        /// Filled by CheckSafeArea and read by PanningZoomState and ReboundStateOnEnter right after
        /// it runs.
        /// </summary>
        [SerializeField]
        bool m_InSafeAreaHorizontal;

        [SerializeField]
        bool m_InSafeAreaVertical;

        /// <summary>
        /// Set by FollowState: false when the tracked target left the padded viewport box on either
        /// axis this frame.
        /// </summary>
        [SerializeField]
        bool m_PlayerInFollowSafeArea;

        /// <summary>
        /// Equality tests against method groups such as FollowState compare the delegate's method
        /// and target, so state changes happen by reassigning this field, from input and message
        /// handlers as well as from the states themselves.
        /// </summary>
        Action m_CurrentState;

        /// <summary>
        /// Computed by the states and written to the camera at the end of Update; states that leave
        /// them alone, such as IdleState, keep the camera where it was.
        /// </summary>
        Vector3 m_CameraPosition;
        float m_CameraOrthographicSize;

        /// <summary>
        /// Viewport bounds of the follow box. The padding is split evenly between both edges, so a
        /// followPadding of 0.2 gives a box from 0.1 to 0.9 on each axis.
        /// </summary>
        float followMinViewportPoint { get { return m_CameraSettings.followPadding * 0.5f; } }
        float followMaxViewportPoint { get { return 1f - m_CameraSettings.followPadding * 0.5f; } }

        bool m_IsPanning;
        /// <summary>
        /// Set by a death-zone message and cleared by FollowState; it makes a finished rebound go
        /// to FollowState instead of IdleState.
        /// </summary>
        bool m_OnDeathZone;

        /// <summary>
        /// While a hint is active, FollowState tracks this node instead of the player.
        /// </summary>
        WELVEREX_NodeObject m_CurrentHintNode;

        /// <summary>
        /// Receive the out results of the two Physics.Raycast calls in OnDragAction.
        /// </summary>
        RaycastHit m_HitInfo;
        RaycastHit m_HitPrevInfo;

        public CameraOrientation cameraOrientation { get { return m_CameraOrientation; } }

        public Vector3 cameraPosition { get { return m_PlayerCamera.transform.position; } }

        /// <summary>
        /// Screen-right in world space for the current orientation. When the camera is rolled by 90
        /// degrees, the screen's horizontal runs along the camera's up axis, with the sign set by
        /// the direction of the roll.
        /// </summary>
        public Vector3 right {
            get {
                switch (m_CameraOrientation) {
                    case CameraOrientation.Left:
                        return m_PlayerCamera.transform.up;
                    case CameraOrientation.Right:
                        return m_PlayerCamera.transform.up * -1f;
                    default:
                        return m_PlayerCamera.transform.right;
                }
            }
        }

        public Vector3 up {
            get {
                switch (m_CameraOrientation) {
                    case CameraOrientation.Left:
                        return m_PlayerCamera.transform.right * -1f;
                    case CameraOrientation.Right:
                        return m_PlayerCamera.transform.right;
                    default:
                        return m_PlayerCamera.transform.up;
                }
            }
        }

        /// <summary>
        /// Width and height swap when the camera is rolled sideways, so these report extents along
        /// the screen's horizontal and vertical rather than along the camera's own axes.
        /// </summary>
        public float orthoHorizontalSize {
            get {
                return m_CameraOrientation == CameraOrientation.Up ? m_PlayerCamera.OrthoHorizontalSize() : m_PlayerCamera.OrthoVerticalSize();
            }
        }

        public float orthoVerticalSize {
            get {
                return m_CameraOrientation == CameraOrientation.Up ? m_PlayerCamera.OrthoVerticalSize() : m_PlayerCamera.OrthoHorizontalSize();
            }
        }

        /// <summary>
        /// Component of the pan delta along the screen's horizontal for the current orientation.
        /// Multiplied by right, it gives the matching world-space part of the drag; for Left it is
        /// the local y, and right is transform.up.
        /// </summary>
        float dragDeltaX {
            get {
                switch (m_CameraOrientation) {
                    case CameraOrientation.Left:
                        return m_DragDelta.y * 1f;
                    case CameraOrientation.Right:
                        return m_DragDelta.y * -1f;
                    default:
                        return m_DragDelta.x * 1f;
                }
            }
        }

        float dragDeltaY {
            get {
                switch (m_CameraOrientation) {
                    case CameraOrientation.Left:
                        return m_DragDelta.x * -1f;
                    case CameraOrientation.Right:
                        return m_DragDelta.x * 1f;
                    default:
                        return m_DragDelta.y * 1f;
                }
            }
        }

        /// <summary>
        /// With a helper assigned, only m_CameraOrientation is updated and the method returns
        /// before the rotation switch; PortraitUpsideDown and unlisted orientations keep the
        /// previous value. Without a helper, the camera's local roll is set from whatever
        /// m_CameraOrientation holds: 0, -90 or 90 degrees about the forward axis.
        /// </summary>
        void CameraRotationBasedOnDeviceOrientation()
        {
            if (m_DeviceOrientationHelper != null) {
                switch (m_DeviceOrientationHelper.deviceOrientation) {
                    case DeviceOrientation.Portrait:
                        m_CameraOrientation = CameraOrientation.Up;
                        break;
                    case DeviceOrientation.PortraitUpsideDown:
                        break;
                    case DeviceOrientation.LandscapeLeft:
                        m_CameraOrientation = CameraOrientation.Right;
                        break;
                    case DeviceOrientation.LandscapeRight:
                        m_CameraOrientation = CameraOrientation.Left;
                        break;
                    default:
                        break;

                }
                return;
            }

            switch (m_CameraOrientation) {
                case CameraOrientation.Up:
                    m_PlayerCamera.transform.localRotation = Quaternion.identity;
                    break;
                case CameraOrientation.Left:
                    m_PlayerCamera.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
                    break;
                case CameraOrientation.Right:
                    m_PlayerCamera.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
                    break;
            }
        }

        enum State
        {
            Init,
            Idle,
            Follow,
            PanningZooming,
            Rebound
        }

        /// <summary>
        /// Runs before the first Update, so InitState is in place when Update first calls the
        /// delegate.
        /// </summary>
        void Start()
        {
            if (m_UseEngineSettings && Engine.Settings != null) {
                m_CameraSettings = Engine.Settings.camera;
            }

            m_CurrentState = InitState;
        }

        /// <summary>
        /// Every subscription made here is undone in OnDisable, including when OnCompleteLevel
        /// disables the component.
        /// </summary>
        void OnEnable()
        {
            if (!m_DisablePanningAndZooming) {
                InputManager.onDragAction += OnDragAction;
                InputManager.onDragBegin += OnDragBegin;
                InputManager.onDragEnd += OnDragEnd;
                InputManager.onMouseWheelAction += OnMouseWheel;
                InputManager.onPinchAction += OnPinch;
                InputManager.onPinchBegin += OnPinchBegin;
                InputManager.onPinchEnd += OnPinchEnd;
            }

            DeviceOrientationManager.onDeviceOrientationChanged += OnDeviceOrientationChanged;

            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.OnStartFollowingPath, OnStartFollowingPath);
            MessageKit.addObserver(MessageType.CompleteLevel, OnCompleteLevel);
            MessageKit.addObserver(MessageType.OnDeathZone, OnDeathZone);
            MessageKit<Jalvifen.HintSystem.ActionList.Action>.addObserver(MessageType.Hint, OnHintAction);
            MessageKit.addObserver(MessageType.HintEnd, OnHintEnd);
        }

        void OnDisable()
        {
            if (!m_DisablePanningAndZooming) {
                InputManager.onDragAction -= OnDragAction;
                InputManager.onDragBegin -= OnDragBegin;
                InputManager.onDragEnd -= OnDragEnd;
                InputManager.onMouseWheelAction -= OnMouseWheel;
                InputManager.onPinchAction -= OnPinch;
                InputManager.onPinchBegin -= OnPinchBegin;
                InputManager.onPinchEnd -= OnPinchEnd;
            }
            DeviceOrientationManager.onDeviceOrientationChanged -= OnDeviceOrientationChanged;
            MessageKit<WELVEREX_NodeObject>.removeObserver(MessageType.OnStartFollowingPath, OnStartFollowingPath);
            MessageKit.removeObserver(MessageType.CompleteLevel, OnCompleteLevel);
            MessageKit.removeObserver(MessageType.OnDeathZone, OnDeathZone);
            MessageKit<Jalvifen.HintSystem.ActionList.Action>.removeObserver(MessageType.Hint, OnHintAction);
            MessageKit.removeObserver(MessageType.HintEnd, OnHintEnd);
        }

        /// <summary>
        /// Accepted from any state, including Follow and panning; the flag later sends the camera
        /// back to following once it is inside the safe area.
        /// </summary>
        void OnDeathZone()
        {
            m_CurrentState = ReboundStateOnEnter;
            m_OnDeathZone = true;
        }

        /// <summary>
        /// The orientation is refreshed before the state runs, so right, up and the drag deltas use
        /// this frame's mapping. The zoom message is posted every frame, while the panning message
        /// is posted only when the state switches into or out of PanningZoomState.
        /// </summary>
        void Update()
        {
            CameraRotationBasedOnDeviceOrientation();

            m_CurrentState();
            m_PlayerCamera.transform.position = m_CameraPosition;
            m_PlayerCamera.orthographicSize = m_CameraOrthographicSize;
            MessageKit<float>.post(MessageType.OnCameraZoomValueChanged, m_CameraOrthographicSize);

            if (m_IsPanning != (m_CurrentState == PanningZoomState)) {
                m_IsPanning = m_CurrentState == PanningZoomState;
                MessageKit<bool>.post(MessageType.OnCameraPanningValueChange, m_IsPanning);
            }
        }

        /// <summary>
        /// Orientation changes are ignored while following or panning. From Init, Idle or rebound,
        /// they restart the rebound so the camera is moved back inside the safe area under the new
        /// axes.
        /// </summary>
        void OnDeviceOrientationChanged(DeviceOrientation orientation)
        {
            if (m_CurrentState == FollowState) {
                return;
            }

            if (m_CurrentState != PanningZoomState) {
                m_CurrentState = ReboundStateOnEnter;
            }
        }

        /// <summary>
        /// Runs for a single frame: it starts from the camera's current position and the initial
        /// zoom from the settings, then hands over to FollowState.
        /// </summary>
        void InitState()
        {
            m_State = State.Init;

            m_CameraPosition = m_PlayerCamera.transform.position;
            m_CameraOrthographicSize = m_CameraSettings.zoomInit;
            m_CurrentState = FollowState;
        }

        /// <summary>
        /// Leaves m_CameraPosition untouched, so the camera holds still until a path, hint, input,
        /// orientation or death-zone event changes the state.
        /// </summary>
        void IdleState()
        {
            m_State = State.Idle;
        }

        /// <summary>
        /// Only Idle is woken; other states, such as rebound or panning, keep control.
        /// </summary>
        void OnStartFollowingPath(WELVEREX_NodeObject nodeObject)
        {
            if (m_CurrentState == IdleState) {
                m_CurrentState = FollowState;
            }
        }

        /// <summary>
        /// The node is looked up and stored even when the state is not Idle, so FollowState tracks
        /// it whenever it next runs.
        /// </summary>
        void OnHintAction(Jalvifen.HintSystem.ActionList.Action hintAction)
        {
            m_CurrentHintNode = WELVEREX_NodeObject.GetNodeWithId(hintAction.NodeId);

            if (m_CurrentState == IdleState) {
                m_CurrentState = FollowState;
            }
        }

        void OnHintEnd()
        {
            m_CurrentHintNode = null;
        }

        /// <summary>
        /// Disabling runs OnDisable, which removes all handlers, and stops Update, so the camera
        /// freezes in place.
        /// </summary>
        void OnCompleteLevel()
        {
            this.enabled = false;
        }

        /// <summary>
        /// Also runs from the Inspector context menu. It tests the transform's current position,
        /// which during PanningZoomState is still last frame's position, not the m_CameraPosition
        /// just computed.
        /// </summary>
        [ContextMenu("Check Safe Area")]
        void CheckSafeArea()
        {
            m_InSafeAreaHorizontal = CameraLimits.instance.IsInSafeAreaHorizontal(this, m_PlayerCamera.transform.position);
            m_InSafeAreaVertical = CameraLimits.instance.IsInSafeAreaVertical(this, m_PlayerCamera.transform.position);
        }

        /// <summary>
        /// Moves the camera only when the target leaves the follow box, at a speed proportional to
        /// how far outside it is. With bounds 0.1 and 0.9, a target at viewport x 0.05 gives w =
        /// -0.05, so the camera moves along -transform.right by 0.05 * followSpeed * deltaTime. The
        /// move eases as the target comes back toward the edge. It uses the camera's own right and
        /// up, not the orientation-remapped ones.
        /// </summary>
        void FollowState()
        {
            m_OnDeathZone = false;
            m_State = State.Follow;

            float w;
            float h;
            var targetPosition = PlayerAgent.position.ToViewportPosition();

            if (m_CurrentHintNode != null) {
                targetPosition = m_CurrentHintNode.transform.position.ToViewportPosition();
            }
            else {
                targetPosition = PlayerAgent.position.ToViewportPosition();
            }

            Vector3 followDelta = Vector3.zero;
            m_PlayerInFollowSafeArea = true;
            if (!IsInFollowSafeArea(targetPosition.x, 1f, out w)) {
                followDelta.x = w;
                m_PlayerInFollowSafeArea = false;
            }

            if (!IsInFollowSafeArea(targetPosition.y, 1f, out h)) {
                followDelta.y = h;
                m_PlayerInFollowSafeArea = false;
            }

            if (!m_PlayerInFollowSafeArea) {
                Vector3 moveRight = m_PlayerCamera.transform.right * followDelta.x * Time.deltaTime * m_CameraSettings.followSpeed;
                Vector3 moveUp = m_PlayerCamera.transform.up * followDelta.y * Time.deltaTime * m_CameraSettings.followSpeed;
                m_CameraPosition = m_PlayerCamera.transform.position + moveRight + moveUp;
            }
        }

        /// <summary>
        /// Returns the signed overshoot past the nearer bound, scaled by ratio, or 0 when inside.
        /// Negative means below the minimum and positive above the maximum; with bounds 0.1 and
        /// 0.9, a value of 0.95 gives 0.05.
        /// </summary>
        bool IsInFollowSafeArea(float targetPosition, float ratio, out float w)
        {
            if (targetPosition < followMinViewportPoint * ratio) {
                w = targetPosition - followMinViewportPoint * ratio;
                return false;
            }

            if (targetPosition > followMaxViewportPoint * ratio) {
                w = targetPosition - followMaxViewportPoint * ratio;
                return false;
            }

            w = 0;
            return true;
        }

        /// <summary>
        /// Set by the input handlers and reapplied by PanningZooming on every frame until a handler
        /// changes or clears them, so a held pinch keeps zooming by m_ZoomDelta each frame.
        /// </summary>
        Vector3 m_DragDelta;
        float m_ZoomDelta;

        void OnPinchBegin()
        {
            m_CurrentState = PanningZoomState;
        }

        /// <summary>
        /// Ending a pinch clears both deltas and starts a rebound back toward the safe area.
        /// </summary>
        void OnPinchEnd()
        {
            m_CurrentState = ReboundStateOnEnter;
            m_DragDelta = Vector2.zero;
            m_ZoomDelta = 0f;
        }

        void OnPinch(Vector2 position, Vector2 delta, float magnitude)
        {
            m_ZoomDelta = magnitude * m_CameraSettings.pinchZoomSpeed;
        }

        /// <summary>
        /// Starting a drag switches to panning from any state, including Follow.
        /// </summary>
        void OnDragBegin(Vector2 position)
        {
            m_CurrentState = PanningZoomState;
        }

        void OnDragEnd(Vector2 position)
        {
            m_CurrentState = ReboundStateOnEnter;
            m_DragDelta = Vector2.zero;
        }

        /// <summary>
        /// Projects the current and previous touch points onto the panning layers and converts the
        /// world-space distance between the two hits into camera-local axes. Both rays must hit;
        /// otherwise m_DragDelta keeps its last value. isUI is not read.
        /// </summary>
        void OnDragAction(Vector2 currentPosition, Vector2 deltaPosition, bool isUI)
        {
            Ray ray1 = m_PlayerCamera.ScreenPointToRay(currentPosition);
            Ray ray2 = m_PlayerCamera.ScreenPointToRay(currentPosition - deltaPosition);

            if (Physics.Raycast(ray1, out m_HitInfo, Mathf.Infinity, m_PanningLayerMask) && Physics.Raycast(ray2, out m_HitPrevInfo, Mathf.Infinity, m_PanningLayerMask)) {
                var delta = m_HitInfo.point - m_HitPrevInfo.point;
                m_DragDelta = m_PlayerCamera.transform.InverseTransformDirection(delta);
            }
        }

        /// <summary>
        /// Changes the stored zoom directly, clamped between zoomMin and zoomMax, without changing
        /// the state; the new size reaches the camera on the next Update.
        /// </summary>
        void OnMouseWheel(float delta)
        {
            m_CameraOrthographicSize = Mathf.Clamp(m_CameraOrthographicSize + delta * m_CameraSettings.mouseWheelZoomSpeed, m_CameraSettings.zoomMin, m_CameraSettings.zoomMax);
        }

        /// <summary>
        /// Moves the camera opposite to the drag so the grabbed point stays under the finger: a
        /// local delta of (1, 0) moves the camera one unit along -transform.right. The zoom is
        /// built from the camera's current size plus m_ZoomDelta, clamped to the zoom range.
        /// </summary>
        void PanningZooming()
        {
            m_CameraPosition = m_PlayerCamera.transform.position + m_PlayerCamera.transform.right * m_DragDelta.x * -1f + m_PlayerCamera.transform.up * m_DragDelta.y * -1f;
            m_CameraOrthographicSize = Mathf.Clamp(m_PlayerCamera.orthographicSize + m_ZoomDelta, m_CameraSettings.zoomMin, m_CameraSettings.zoomMax);
        }

        /// <summary>
        /// After the plain pan, each axis outside its safe area gets a counter-move of dragDeltaX
        /// or dragDeltaY scaled by a CameraLimits factor, which Mathf.Lerp clamps to 0..1. This
        /// partly cancels the pan: dragDeltaX -1 moves the camera +1 along right, and a factor of
        /// 0.3 adds -0.3, leaving a net 0.7.
        /// </summary>
        void PanningZoomState()
        {
            m_State = State.PanningZooming;

            PanningZooming();

            CheckSafeArea();

            if (m_InSafeAreaHorizontal && m_InSafeAreaVertical) {
                return;
            }

            if (!m_InSafeAreaHorizontal) {
                // A negative dragDeltaX means the camera is heading right, so the right-side
                // factor is used; the vertical branch chooses between up and down the same way.
                var normalized = dragDeltaX < 0 ? CameraLimits.instance.GetNormalizedInertiaRight(this) : CameraLimits.instance.GetNormalizedInertiaLeft(this);

                m_CameraPosition += right * Mathf.Lerp(0, dragDeltaX, normalized);
                var isInSoftLimitRight = CameraLimits.instance.IsInSoftLimitRight(this, m_CameraPosition);
                var isInSoftLimitLeft = CameraLimits.instance.IsInSoftLimitLeft(this, m_CameraPosition);
            }

            if (!m_InSafeAreaVertical) {
                var normalized = dragDeltaY < 0 ? CameraLimits.instance.GetNormalizedInertiaUp(this) : CameraLimits.instance.GetNormalizedInertiaDown(this);

                m_CameraPosition += up * Mathf.Lerp(0, dragDeltaY, normalized);
                var isInSoftLimitUp = CameraLimits.instance.IsInSoftLimitUp(this, m_CameraPosition);
                var isInSoftLimitDown = CameraLimits.instance.IsInSoftLimitDown(this, m_CameraPosition);
            }
        }

        /// <summary>
        /// Rebound data, set once in ReboundStateOnEnter and read by ReboundState on each frame.
        /// </summary>
        Vector3 m_ReboundOriginPosition;
        Vector3 m_ReboundDeltaPosition;
        Vector3 m_ReboundTargetPosition;

        float m_ReboundTimer;
        float m_ReboundVelocity;

        /// <summary>
        /// Inside both safe areas it skips the animation and goes straight to Follow after a death
        /// zone, or to Idle otherwise. If not, it targets the current position shifted by the
        /// nearest-safe-area delta along the orientation-aware right and up axes.
        /// </summary>
        void ReboundStateOnEnter()
        {
            CheckSafeArea();

            if (m_InSafeAreaHorizontal && m_InSafeAreaVertical) {
                if (m_OnDeathZone) {
                    m_CurrentState = FollowState;
                    return;
                }
                m_CurrentState = IdleState;
                return;
            }

            m_ReboundOriginPosition = m_PlayerCamera.transform.position;
            m_ReboundDeltaPosition = CameraLimits.instance.GetNearestSafeAreaDelta(this);
            m_ReboundTargetPosition = m_PlayerCamera.transform.position + right * m_ReboundDeltaPosition.x + up * m_ReboundDeltaPosition.y;

            // The timer runs from 0 to 1 at reboundSpeed divided by distance, so the move takes
            // distance / reboundSpeed seconds: 4 units at speed 2 gives velocity 0.5 and two
            // seconds. A zero distance uses velocity 1, which avoids the division and finishes in
            // one second.
            if (Vector3.Distance(m_ReboundOriginPosition, m_ReboundTargetPosition) > 0) {
                m_ReboundVelocity = m_CameraSettings.reboundSpeed / Vector3.Distance(m_ReboundOriginPosition, m_ReboundTargetPosition);
            }
            else {
                m_ReboundVelocity = 1f;
            }

            m_ReboundTimer = 0f;
            m_CurrentState = ReboundState;
        }

        /// <summary>
        /// Places the camera on the straight line from origin to target at the curve's value for
        /// the timer, so the curve shapes the easing; Vector3.Lerp clamps curve values outside
        /// 0..1.
        /// </summary>
        void ReboundState()
        {
            m_State = State.Rebound;

            m_CameraPosition = Vector3.Lerp(m_ReboundOriginPosition, m_ReboundTargetPosition, m_CameraSettings.reboundSpeedCurve.Evaluate(m_ReboundTimer));
            m_ReboundTimer += Time.deltaTime * m_ReboundVelocity;

            // Once the timer passes 1, the state ends in Follow after a death zone and in Idle
            // otherwise; the camera stays at the last interpolated position.
            if (m_ReboundTimer > 1f) {
                if (m_OnDeathZone) {
                    m_CurrentState = FollowState;
                    return;
                }
                m_CurrentState = IdleState;
            }
        }
    }
}
