/*
 * Drives an orthographic camera from drag, pinch and mouse-wheel events raised by InputManager,
 * keeping the result in m_Position and m_OrthoSize and writing both to the camera only in
 * LateUpdate. A delegate, m_StateUpdate, holds the current state (Idle, PanningZooming or Lock),
 * and ChangeState is the only place that moves between them apart from a direct switch in
 * OnDragAction. Each drag or zoom step first calls CalculateLimits, which records how far each
 * view edge overruns the soft bounds of CameraLimits.instance and locks the controller when both
 * opposite edges of an axis overrun. Idle pulls the view back from the soft edges. Lock shrinks
 * the view until it fits the inner bounds.
 */
using beyond.Inputs;
using Jalvifen.UI;
using System;
using UnityEngine;

namespace beyond.Tests.CameraTest
{
    public class CameraController : MonoBehaviour
    {
        public enum CameraOrientation
        {
            Up,
            Left,
            Right
        }

        /// <summary>
        /// Requests passed to ChangeState. Start and Stop actions are honoured only outside the
        /// Lock state.
        /// </summary>
        private enum StateAction
        {
            Lock,
            Unlock,
            StartPan,
            StopPan,
            StartZoom,
            StopZoom
        }

        [Header("Camera")]
        [SerializeField] Camera m_PlayerCamera ;
        [SerializeField] CameraLimits m_CameraLimits;
        [SerializeField] DeviceOrientationRotationUI m_DeviceOrientation;

        [Header("Panning")]
        [SerializeField] LayerMask m_PanningLayerMask;
        /// <summary>
        /// Evaluated at 1 at the soft edge and at 0 once the overrun reaches m_InertiaMaxLimit. Its
        /// output multiplies the pan delta on that axis.
        /// </summary>
        [SerializeField] AnimationCurve m_InertiaDragSpeedCurve;
        /// <summary>
        /// Sampled with the current overrun distance to give rebound speed before scaling by
        /// m_ReboundSpeed.
        /// </summary>
        [SerializeField] AnimationCurve m_ReboundSpeedCurve;

        [Header("Zoom")]
        [SerializeField] float m_ZoomSpeed;
        [SerializeField] float m_AutoZoomSpeed;
        [SerializeField] float m_PinchFactor;

        [Header("Debug")]
        [SerializeField] CameraOrientation m_CameraOrientation;
        [SerializeField] bool m_ApplyHardLimits;
        [SerializeField] bool m_ApplySoftLimits;
        [SerializeField] bool m_ApplyRebound;
        
        [Header("Inertia")]
        [SerializeField] private float m_InertiaMaxLimit = 1f;
        [Header("Rebound")]
        [SerializeField] private float m_ReboundSpeed = 1f;
        /// <summary>
        /// Signed overruns past the soft limits from the last CalculateLimits call. Positive means
        /// the view edge lies outside that bound. They are serialized so they can be inspected.
        /// </summary>
        [SerializeField] float m_Left;
        [SerializeField] float m_Right;
        [SerializeField] float m_Up;
        [SerializeField] float m_Down;

        private float m_HorizontalInertiaDragSpeed = 1f;
        private float m_VerticalInertiaDragSpeed = 1f;
        bool m_HasInitialized;

        /// <summary>
        /// Pending camera state, changed by input and state updates and copied to the camera each
        /// LateUpdate.
        /// </summary>
        Vector3 m_Position;
        float m_OrthoSize;

        RaycastHit m_HitInfo;
        RaycastHit m_HitPrevInfo;

        bool m_IsZooming ;
        bool m_IsPanning ;

        /// <summary>
        /// Pan and zoom are tracked as separate flags, so one gesture ending leaves PanningZooming
        /// active while the other continues. Lock and Unlock always replace the state; Lock also
        /// clears both flags, as the stop actions are ignored while locked. Every listed action
        /// returns true.
        /// </summary>
        bool ChangeState(StateAction action)
        {
            switch (action)
            {
                case StateAction.Unlock:
                    m_StateUpdate = IdleUpdate;
                    return true;
                case StateAction.Lock:
                    m_IsPanning = false;
                    m_IsZooming = false;
                    m_StateUpdate = LockUpdate;
                    return true;
                case StateAction.StartPan:
                    // A start action does nothing while locked, so input cannot reopen panning
                    // until LockUpdate unlocks.
                    if (m_StateUpdate == IdleUpdate || m_StateUpdate == PanningZoomingUpdate)
                    {
                        m_IsPanning = true;
                        m_StateUpdate = PanningZoomingUpdate;
                    }
                    return true;
                case StateAction.StopPan:
                    if (m_StateUpdate == PanningZoomingUpdate)
                    {
                        m_IsPanning = false;
                        if (!m_IsZooming)
                        {
                            m_StateUpdate = IdleUpdate;
                        }
                    }
                    return true;
                case StateAction.StartZoom:
                    if (m_StateUpdate == IdleUpdate || m_StateUpdate == PanningZoomingUpdate)
                    {
                        m_IsZooming = true;
                        m_StateUpdate = PanningZoomingUpdate;
                    }
                    return true;
                case StateAction.StopZoom:
                    if (m_StateUpdate == PanningZoomingUpdate)
                    {
                        m_IsZooming = false;
                        if (!m_IsPanning)
                        {
                            m_StateUpdate = IdleUpdate;
                        }
                    }
                    return true;
            }

            return false;
        }

        void Start()
        {
            m_StateUpdate = IdleUpdate;

            m_Position = m_PlayerCamera.transform.localPosition;
            m_OrthoSize = m_PlayerCamera.orthographicSize;
        }

        /// <summary>
        /// The events are static, so each subscription must be undone in OnDisable or the disabled
        /// controller would still be called.
        /// </summary>
        void OnEnable()
        {
            InputManager.onDragAction += OnDragAction;
            InputManager.onDragBegin += OnDragBegin;
            InputManager.onDragEnd += OnDragEnd;
            InputManager.onMouseWheelAction += OnMouseWheel;
            InputManager.onPinchAction += OnPinch;
            InputManager.onPinchBegin += OnPinchBegin;
            InputManager.onPinchEnd += OnPinchEnd;
        }

        void OnDisable()
        {
            InputManager.onDragAction -= OnDragAction;
            InputManager.onDragBegin -= OnDragBegin;
            InputManager.onDragEnd -= OnDragEnd;
            InputManager.onMouseWheelAction -= OnMouseWheel;
            InputManager.onPinchAction -= OnPinch;
            InputManager.onPinchBegin -= OnPinchBegin;
            InputManager.onPinchEnd -= OnPinchEnd;
        }

        void OnPinchBegin()
        {
            ChangeState(StateAction.StartZoom);
        }

        void OnPinchEnd()
        {
            ChangeState(StateAction.StopZoom);
        }

        void OnPinch(Vector2 position, Vector2 delta, float magnitude)
        {
            // Pinch zoom only applies once OnPinchBegin has moved the state to PanningZooming, so
            // it is ignored while locked.
            if(m_StateUpdate !=PanningZoomingUpdate)
            {
                return;
            }

            Zoom(magnitude * m_PinchFactor);
        }

        void OnDragBegin(Vector2 position)
        {
            ChangeState(StateAction.StartPan);
        }

        void OnDragEnd(Vector2 position)
        {
            ChangeState(StateAction.StopPan);
        }

        void OnDragAction(Vector2 currentPosition, Vector2 deltaPosition, bool isUI)
        {
            // A drag can arrive without its begin event. It then enters PanningZooming directly,
            // without setting m_IsPanning.
            if(m_StateUpdate == IdleUpdate)
            {
                m_StateUpdate = PanningZoomingUpdate;
            }

            if (m_StateUpdate != PanningZoomingUpdate)
            {
                return;
            }
           
            Ray ray = m_PlayerCamera.ScreenPointToRay(currentPosition);
            // The previous screen point is rebuilt from the delta so that both rays come from the
            // same current camera pose.
            Ray prevRay = m_PlayerCamera.ScreenPointToRay(currentPosition - deltaPosition);

            // Both points must hit a collider on the panning layers. If either misses, that drag
            // step is dropped.
            if (Physics.Raycast(ray, out m_HitInfo, Mathf.Infinity, m_PanningLayerMask) &&
                Physics.Raycast(prevRay, out m_HitPrevInfo, Mathf.Infinity, m_PanningLayerMask))
            {
                // The world distance between the two hits under the finger. Converting it into
                // camera-local space makes x and y match screen right and up in any rotation.
                var deltaDif  = (m_HitInfo.point - m_HitPrevInfo.point);

                Panning(m_PlayerCamera.transform.InverseTransformDirection(deltaDif));
            }
        }

        void OnMouseWheel(float magnitude)
        {
            if (m_StateUpdate != PanningZoomingUpdate)
            {
                return;
            }

            if (Mathf.Abs(magnitude) > 0.01f)
            {
                Zoom(magnitude);
            }
        }

        void Panning(Vector3 deltaMovement)
        {
            // Negated so the camera moves opposite to the finger and the content appears to follow
            // it.
            var movementX = deltaMovement.x * -1f;
            var movementY = deltaMovement.y * -1f;
            // Candidate position used only to test the limits. The stored position is changed
            // later from deltaMovement.
            var candidatePosition = m_PlayerCamera.transform.localPosition + vector3Right * movementX + vector3Up * movementY;

            //Allow next position to push against soft limits
            if (!m_ApplySoftLimits)
            {
                m_Position -= vector3Right * deltaMovement.x + vector3Up * deltaMovement.y;
                return;
            }
                
            // Tests the candidate position. If it would straddle both soft edges of an axis, the
            // controller locks and the step is skipped below.
            CalculateLimits(candidatePosition,m_OrthoSize);
            
            if( m_StateUpdate == LockUpdate)
                return;
                
            //Increase drag on movement based on distance from soft limits
            if(m_Right>0f && movementX > 0f){
                AddHorizontalInertia(m_Right);
            }else if(m_Left>0f && movementX < 0f){
                AddHorizontalInertia(m_Left);
            }else{
                m_HorizontalInertiaDragSpeed = 1f;
            }
            if(m_Up>0f && movementY > 0f){
                AddVerticalInertia(m_Up);
            }else if(m_Down>0f && movementY < 0f){
                AddVerticalInertia(m_Down);
            }else{
                m_VerticalInertiaDragSpeed = 1f;
            }
            
            // The Vector2 converts to a Vector3 with z = 0, so the z component of the delta is
            // zeroed while x and y are scaled by the inertia multipliers.
            deltaMovement.Scale(new Vector2(m_HorizontalInertiaDragSpeed,m_VerticalInertiaDragSpeed));


            // The scaled local delta is mapped back through the orientation axes. Example: in Up
            // orientation, deltaMovement.x = 0.5 with multiplier 0.4 moves m_Position.x by -0.2.
            m_Position -= vector3Right* deltaMovement.x + vector3Up* deltaMovement.y ;
        }

        void Zoom(float magnitude)
        {
            // Example: size 5, magnitude -0.5 and m_ZoomSpeed 2 give a target of 4. A positive
            // magnitude enlarges the view; a target of zero or less is skipped.
            var targetOrthoSize = m_OrthoSize + (magnitude * m_ZoomSpeed);

            if (targetOrthoSize <= 0f)
                return;
            
            //Allow next position to push against soft limits
            CalculateLimits(m_Position,targetOrthoSize);

            // If the target size makes the view span both soft edges of an axis, CalculateLimits
            // has just locked, so the size stays as it was.
            if( m_StateUpdate == LockUpdate)
                return;
            
            m_OrthoSize = targetOrthoSize;
        }
        
        /// <summary>
        /// Runs each Idle frame and pushes the camera away from every overrun soft edge at once.
        /// </summary>
        void Rebound(){

             if (!m_ApplyRebound)
                return;
                
            Rebound(m_Right,Vector3.left);
            Rebound(m_Left,Vector3.right);
            Rebound(m_Up,Vector3.down);
            Rebound(m_Down,Vector3.up);
        }
        
        void Rebound(float value, Vector3 direction){
            
            if(value>0f){
                // The step is scaled by Time.deltaTime, so the speed is in world units per second.
                m_Position += (direction * ReboundSpeed(value)* Time.deltaTime);
            }
            
        }
        
        float ReboundSpeed(float t){
            
            // The constant 0.1 keeps the speed above zero, so the rebound finishes even where the
            // curve returns 0. Example: curve value 0.4 and m_ReboundSpeed 2 give 0.9 units per
            // second.
            return  m_ReboundSpeedCurve.Evaluate(t) * m_ReboundSpeed+0.1f;
        }

        /// <summary>
        /// Compared by delegate equality in ChangeState and the input handlers to find the current
        /// state.
        /// </summary>
        Action m_StateUpdate;
        /// <summary>
        /// Set by each state update, so the active state can be seen in the inspector.
        /// </summary>
        public string __STATE__;

        void PanningZoomingUpdate()
        {
             __STATE__ = "PanningZooming";
        }

        void IdleUpdate()
        {
            __STATE__ = "Idle";
            // Refreshes the overruns for Rebound. It can also lock the controller if the view
            // straddles both edges of an axis.
            CalculateLimits(m_Position,m_OrthoSize);
            Rebound();

        }

        void LockUpdate()
        {

            __STATE__ = "Lock";

            // The controller leaves Lock once the view fits the inner soft bounds on at least one
            // side of each axis.
            if (CalculateZoomLimits(m_Position, m_OrthoSize))
            {
                ChangeState(StateAction.Unlock);

            }

            // Uses the overruns from the last CalculateLimits call to shrink the view while
            // locked.
            NormaliseAll();
        }

        void Update()
        {

            // Runs every frame, even before Init, so the axis helpers and extents use the current
            // orientation.
            CameraRotationBasedOnDeviceOrientation();

            if (!m_HasInitialized)
            {
                // Setup waits for the first Update instead of Start, so CameraLimits.instance has
                // been set in its Awake. That frame runs no state update.
                Init();
                return;
            }

            m_StateUpdate();
        }

        void LateUpdate()
        {
            if (!m_HasInitialized)
                return;

            // Clamping happens after all input and state changes for the frame, just before the
            // values reach the camera.
            if (m_ApplyHardLimits)
            {
                ApplyHardLimit();
            }

            m_PlayerCamera.orthographicSize = m_OrthoSize;
            m_PlayerCamera.transform.localPosition = m_Position;
        }

        void Init()
        {
            // Locked during setup so that no start action can run while the limits object is
            // fetched and the pose may be reset.
            ChangeState(StateAction.Lock);

            m_CameraLimits = CameraLimits.instance;

            // If the starting view does not fit the hard rectangle, the camera is reset to the
            // limits' centre at z = -100 with the largest allowed size.
            if (!m_CameraLimits.CheckHardLimits(m_PlayerCamera))
            {
                m_Position = new Vector3(m_CameraLimits.transform.localPosition.x, m_CameraLimits.transform.localPosition.y, -100f);

                m_PlayerCamera.transform.localPosition = m_Position;

                m_OrthoSize = m_CameraLimits.maxAvailableCameraOrthoSize;

                m_PlayerCamera.orthographicSize = m_CameraLimits.maxAvailableCameraOrthoSize;

            }


            m_HasInitialized = true;

            ChangeState(StateAction.Unlock);
        }

        /// <summary>
        /// Example: m_InertiaMaxLimit 2 and distance 0.5 give 0.25, and Lerp(1, 0, 0.25) = 0.75, so
        /// the curve is sampled at 0.75.
        /// </summary>
        void AddHorizontalInertia(float distance){
            float normalizeDistance =  distance/m_InertiaMaxLimit;
            m_HorizontalInertiaDragSpeed = (m_InertiaDragSpeedCurve.Evaluate(Mathf.Lerp(1f,0f,normalizeDistance)));

        }
        void AddVerticalInertia(float distance){
            float normalizeDistance =  distance/m_InertiaMaxLimit;
            m_VerticalInertiaDragSpeed = (m_InertiaDragSpeedCurve.Evaluate(Mathf.Lerp(1f,0f,normalizeDistance)));
        }

        
        /// <summary>
        /// Example: x = 2, horizontal half-extent 5 and softMaxX 6 give m_Right = 1, an overrun of
        /// one unit. Left and Down are negated so that positive also means outside.
        /// </summary>
        bool CalculateLimits(Vector3 position, float orthoSize)
        {
            
            //Distance From limit to middle ( postive out)
            m_Right = position.x + (CameraHorizontalExtent(orthoSize) - m_CameraLimits.softMaxX);
            m_Left = (position.x - CameraHorizontalExtent(orthoSize) - m_CameraLimits.softMinX) * -1f ;
            m_Up = position.y + (CameraVerticalExtent(orthoSize) - m_CameraLimits.softMaxY);
            m_Down = (position.y - CameraVerticalExtent(orthoSize) - m_CameraLimits.softMinY) * -1f;
            
            //Stop when on opoosite limits
            if(m_Right>0f && m_Left>0f || m_Up>0f &&m_Down>0f  )
            {
                ChangeState(StateAction.Lock);
                return false;
            }
            
            return true;
        }


        /// <summary>
        /// Same test as CalculateLimits, but against the inner soft bounds. It changes no fields
        /// and no state.
        /// </summary>
        bool CalculateZoomLimits(Vector3 position,float orthoSize)
        {
            var right = position.x + (CameraHorizontalExtent(orthoSize) - m_CameraLimits.innerSoftMaxX);
            var left = (position.x - CameraHorizontalExtent(orthoSize) - m_CameraLimits.innerSoftMinX) * -1f;
            var up = position.y + (CameraVerticalExtent(orthoSize) - m_CameraLimits.innerSoftMaxY);
            var down = (position.y - CameraVerticalExtent(orthoSize) - m_CameraLimits.innerSoftMinY) * -1f;
            
            if (right > 0f && left > 0f || up > 0f && down > 0f)
            {
                return false;
            }
            
            return true;

        }
        

        /// <summary>
        /// Local axis that screen-right movement maps to. It is rotated with the camera so a drag
        /// matches the rotated screen.
        /// </summary>
        Vector3 vector3Right
        {
            get
            {
                switch (m_CameraOrientation)
                {
                    case CameraOrientation.Up:
                        return Vector3.right;
                    case CameraOrientation.Right:
                        return Vector3.up;
                    case CameraOrientation.Left:
                        return Vector3.down;
                }

                return Vector3.right;
            }
        }

        Vector3 vector3Up
        {
            get
            {
                switch (m_CameraOrientation)
                {
                    case CameraOrientation.Up:
                        return Vector3.up;
                    case CameraOrientation.Right:
                        return Vector3.left;
                    case CameraOrientation.Left:
                        return Vector3.right;
                }

                return Vector3.up;
            }
        }

        /// <summary>
        /// Shrinks the view at m_AutoZoomSpeed per second while either axis overruns on both sides.
        /// Only one decrement is applied per frame even if both axes do.
        /// </summary>
        void NormaliseAll()
        {
            if(m_Right >0f && m_Left >0f)
            {
                //x center
                m_OrthoSize -= Time.deltaTime * m_AutoZoomSpeed;
                return;
            }
            
            if (m_Up > 0f  && m_Down > 0f )
            {
                //y center
                m_OrthoSize -= Time.deltaTime * m_AutoZoomSpeed;
            }
        }

         void CameraRotationBasedOnDeviceOrientation(){
            
            // Without a DeviceOrientationRotationUI, the orientation set in the inspector is used.
            // Face-up, face-down, upside-down and unknown orientations keep the previous value.
            if(m_DeviceOrientation!= null){
                
                switch(m_DeviceOrientation.deviceOrientation){
                    
                    case DeviceOrientation.Portrait:
                    m_CameraOrientation = CameraOrientation.Up;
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
                
            }
        
            switch(m_CameraOrientation){
        
                case CameraOrientation.Up:
                m_PlayerCamera.transform.localRotation = Quaternion.identity;
                break;
                case CameraOrientation.Left:
                m_PlayerCamera.transform.localRotation = Quaternion.AngleAxis(-90,Vector3.forward);
                break;
                case CameraOrientation.Right:
                // Right orientation rolls the camera +90 degrees about its local z axis, matching
                // the Right case of vector3Right and vector3Up.
                m_PlayerCamera.transform.localRotation = Quaternion.AngleAxis(90,Vector3.forward);
                break;
                default:
                break;
            }
        }
        
        void ApplyHardLimit()
        {
            // Keeps the whole view inside the hard rectangle by clamping the centre inward by the
            // half-extents. It uses the size already on the camera, not m_OrthoSize.
            m_Position = new Vector3(
                Mathf.Clamp(m_Position.x,
                    m_CameraLimits.hardMinX + CameraHorizontalExtent(m_PlayerCamera.orthographicSize),
                    m_CameraLimits.hardMaxX - CameraHorizontalExtent(m_PlayerCamera.orthographicSize)),
                Mathf.Clamp(m_Position.y,
                    m_CameraLimits.hardMinY + CameraVerticalExtent(m_PlayerCamera.orthographicSize),
                    m_CameraLimits.hardMaxY - CameraVerticalExtent(m_PlayerCamera.orthographicSize)),
                m_Position.z);
        }
        
        float CameraHorizontalExtent(float orthoSize)
        {
            if(m_CameraOrientation == CameraOrientation.Up){//Potrait
                // Screen.width and Screen.height are ints, but multiplying by the float first
                // keeps the division in floating point. Example: size 5 on 1080x1920 gives 2.8125.
                return orthoSize * Screen.width /Screen.height;
            }
            
            // In the landscape orientations the camera is rolled 90 degrees, so the local
            // horizontal extent is the ortho size itself.
            return orthoSize;
        }
        float CameraVerticalExtent(float orthoSize)
        {
            if(m_CameraOrientation == CameraOrientation.Up){//Potrait
                return orthoSize;
            }
            
            return orthoSize * Screen.width /Screen.height;
        }
    }
}
