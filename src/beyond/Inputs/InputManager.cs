/*
 * Turns the engine's pointer input into gesture events, once per frame in Update. One finger (or
 * the left mouse button): a press and release that stays within the tap distance is a tap (raised
 * only while tapEnable is set); a press that starts on a dynamic cube and is released quickly after
 * a long move is a swipe on that cube (also only while tapEnable is set); any other press that moves
 * beyond the tap distance is a drag (begin, an action every frame with the movement since the last
 * frame, end). Two fingers make a
 * pinch (begin, action with the shrink of the finger distance, end) whose midpoint movement is also
 * sent as a drag action. The mouse wheel is sent negated, so that wheel up zooms in. isUI tells
 * whether the press started over UI. The public methods raise the pinch and drag events directly
 * (used by InputPinchEmulator).
 */
using System;
using Jalvifen.CameraManagment;
using UnityEngine;
using UnityEngine.EventSystems;

namespace beyond.Inputs
{
    public class InputManager : MonoBehaviour
    {
        public static bool tapEnable = true;

        public static event Action<Vector2, bool> onTapAction;
        public static event Action<Vector2> onSwipe;
        public static event Action<Vector2> onDragBegin;
        public static event Action<Vector2, Vector2, bool> onDragAction;
        public static event Action<Vector2> onDragEnd;
        public static event Action onPinchBegin;
        public static event Action<Vector2, Vector2, float> onPinchAction;
        public static event Action onPinchEnd;
        public static event Action<float> onMouseWheelAction;
        public static Action onDebugWindow;

        [SerializeField] private float m_TapMaxDistance = 20f;
        [SerializeField] private float m_SwipeMinDistance = 50f;
        [SerializeField] private float m_SwipeMaxDuration = 0.5f;
        [SerializeField] private KeyCode m_DebugWindowKey = KeyCode.F1;

        private bool m_Pressed;
        private bool m_Dragging;
        private bool m_OnCube;
        private bool m_IsUI;
        private bool m_TouchPinching;
        private Vector2 m_StartPosition;
        private Vector2 m_LastPosition;
        private float m_StartTime;

        void Update()
        {
            if (Input.GetKeyDown(m_DebugWindowKey) && onDebugWindow != null)
                onDebugWindow();

            if (Input.mouseScrollDelta.y != 0f && onMouseWheelAction != null)
                onMouseWheelAction(-Input.mouseScrollDelta.y);

            if (Input.touchCount >= 2)
            {
                UpdateTouchPinch();
                return;
            }

            if (m_TouchPinching)
            {
                // The finger left after a pinch ends nothing else.
                m_TouchPinching = false;
                m_Pressed = false;
                PinchEnd();
            }

            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                    PointerDown(touch.position, touch.fingerId);
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    PointerUp(touch.position);
                else
                    PointerHeld(touch.position);

                return;
            }

            Vector2 mousePosition = Input.mousePosition;

            if (Input.GetMouseButtonDown(0))
                PointerDown(mousePosition, -1);

            if (Input.GetMouseButtonUp(0))
                PointerUp(mousePosition);
            else if (Input.GetMouseButton(0))
                PointerHeld(mousePosition);
        }

        private void PointerDown(Vector2 position, int pointerId)
        {
            m_Pressed = true;
            m_Dragging = false;
            m_StartPosition = position;
            m_LastPosition = position;
            m_StartTime = Time.time;
            m_IsUI = IsPointerOverUI(pointerId);
            m_OnCube = !m_IsUI && CameraManager.IsRaycastADynamicCube(position);
        }

        private void PointerHeld(Vector2 position)
        {
            if (!m_Pressed)
                return;

            if (!m_Dragging && !m_OnCube && (position - m_StartPosition).magnitude > m_TapMaxDistance)
            {
                m_Dragging = true;
                m_LastPosition = m_StartPosition;
                if (onDragBegin != null)
                    onDragBegin(m_StartPosition);
            }

            if (m_Dragging)
                Drag(position, position - m_LastPosition, m_IsUI);

            m_LastPosition = position;
        }

        private void PointerUp(Vector2 position)
        {
            if (!m_Pressed)
                return;

            PointerHeld(position);
            m_Pressed = false;

            if (m_Dragging)
            {
                m_Dragging = false;
                if (onDragEnd != null)
                    onDragEnd(position);
                return;
            }

            float distance = (position - m_StartPosition).magnitude;

            if (m_OnCube && distance >= m_SwipeMinDistance && Time.time - m_StartTime <= m_SwipeMaxDuration && tapEnable)
            {
                if (onSwipe != null)
                    onSwipe(m_StartPosition);
            }
            else if (distance <= m_TapMaxDistance && tapEnable)
            {
                if (onTapAction != null)
                    onTapAction(position, m_IsUI);
            }
        }

        private void UpdateTouchPinch()
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            if (!m_TouchPinching)
            {
                if (m_Dragging && onDragEnd != null)
                    onDragEnd(m_LastPosition);

                m_Dragging = false;
                m_Pressed = false;
                m_TouchPinching = true;
                PinchBegin();
            }

            Vector2 previous0 = touch0.position - touch0.deltaPosition;
            Vector2 previous1 = touch1.position - touch1.deltaPosition;
            float magnitude = (previous0 - previous1).magnitude - (touch0.position - touch1.position).magnitude;
            Vector2 midpoint = (touch0.position + touch1.position) * 0.5f;
            Vector2 delta = (touch0.deltaPosition + touch1.deltaPosition) * 0.5f;

            Pinch(midpoint, delta, magnitude);
            Drag(midpoint, delta, false);
        }

        private static bool IsPointerOverUI(int pointerId)
        {
            if (EventSystem.current == null)
                return false;

            return pointerId < 0 ? EventSystem.current.IsPointerOverGameObject() : EventSystem.current.IsPointerOverGameObject(pointerId);
        }

        public void Pinch(Vector2 position, Vector2 delta, float magnitude)
        {
            if (onPinchAction != null)
                onPinchAction(position, delta, magnitude);
        }

        public void Drag(Vector2 current, Vector2 delta, bool isUI)
        {
            if (onDragAction != null)
                onDragAction(current, delta, isUI);
        }

        public void PinchBegin()
        {
            if (onPinchBegin != null)
                onPinchBegin();
        }

        public void PinchEnd()
        {
            if (onPinchEnd != null)
                onPinchEnd();
        }
    }
}
