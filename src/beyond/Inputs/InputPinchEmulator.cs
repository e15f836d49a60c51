/*
 * Emulates a two-finger gesture from inspector values: each frame, two normalized positions are
 * scaled to screen pixels. While the pinch flag is set, the change in finger distance goes to
 * InputManager.Pinch, and the finger midpoint with the averaged movement goes to
 * InputManager.Drag. Toggling the flag calls PinchBegin or PinchEnd on InputManager once, detected
 * by comparing the flag with its value on the previous frame.
 */
using System;
using UnityEngine;

namespace beyond.Inputs
{
    public class InputPinchEmulator : MonoBehaviour
    {
        [SerializeField] private InputManager m_InputManager;

        [Header("Finger 0")]
        [SerializeField] private bool m_Finger0_DrivesFinger1_X;
        [SerializeField, Range(0f, 1f)] private float m_NormalizedXPosition0;
        [SerializeField, Range(0f, 1f)] private float m_NormalizedYPosition0;

        [Header("Finger 1")]
        [SerializeField, Range(0f, 1f)] private float m_NormalizedXPosition1;
        [SerializeField, Range(0f, 1f)] private float m_NormalizedYPosition1;

        [SerializeField] private bool m_IsPinching;
        private bool m_PrevIsPinchingValue;

        public float m_DeltaMagnitudeDiff;
        public Vector2 m_TouchZeroPrevPosition;
        public Vector2 m_TouchOnePrevPosition;


        void Start()
        {
            DontDestroyOnLoad(gameObject);

            m_PrevIsPinchingValue = false;
            m_IsPinching = false;
        }
        public void RunEmulation()
        {

        }
        // Update is called once per frame
        void Update()
        {
            // When set, finger 0's X overwrites finger 1's every frame, so both fingers share a
            // vertical line and only their Y gap changes the pinch.
            if (m_Finger0_DrivesFinger1_X)
            {
                m_NormalizedXPosition1 = m_NormalizedXPosition0;
            }

            // Begin and end fire on the frame the flag changes, before that frame's pinch update
            // runs.
            if (m_PrevIsPinchingValue != m_IsPinching)
            {
                if (m_IsPinching)
                {
                    PinchBegin();
                }
                else
                {
                    PinchEnd();
                }

                m_PrevIsPinchingValue = m_IsPinching;
            }

            if (m_IsPinching)
            {
                Vector2 touchZeroCurPosition = GetPosition(0);
                Vector2 touchOneCurPosition = GetPosition(1);

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                var prevTouchDeltaMag = (m_TouchZeroPrevPosition - m_TouchOnePrevPosition).magnitude;
                var touchDeltaMag = (touchOneCurPosition - touchZeroCurPosition).magnitude;

                // Find the difference in the distances between each frame.
                m_DeltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                // Pinch.
                m_InputManager.Pinch(Vector2.zero, Vector2.zero, m_DeltaMagnitudeDiff);

                // Drag.
                m_InputManager.Drag(Midpoint(touchZeroCurPosition, touchOneCurPosition), Midpoint(m_TouchZeroPrevPosition - touchZeroCurPosition, m_TouchOnePrevPosition - touchOneCurPosition), false);

                // Saved only while pinching. PinchBegin reseeds them in the same frame, so the
                // first frame's distance difference and drag movement are zero.
                m_TouchZeroPrevPosition = touchZeroCurPosition;
                m_TouchOnePrevPosition = touchOneCurPosition;
            }
        }

        private void PinchBegin()
        {
            Debug.Log("~ PinchBegin Emulator");
            m_TouchZeroPrevPosition = GetPosition(0);
            m_TouchOnePrevPosition = GetPosition(1);
            m_InputManager.PinchBegin();
        }

        private void PinchEnd()
        {
            Debug.Log("~ PinchEnd Emulator");
            m_InputManager.PinchEnd();
        }

        private Vector2 GetPosition(int touchIndex)
        {
            // Any index other than 0 returns finger 1.
            return touchIndex == 0
                  ? new Vector2(m_NormalizedXPosition0 * Screen.width, m_NormalizedYPosition0 * Screen.height)
                  : new Vector2(m_NormalizedXPosition1 * Screen.width, m_NormalizedYPosition1 * Screen.height);
        }

        private Vector2 Midpoint(Vector2 a, Vector2 b)
        {
            return new Vector2((a.x + b.x) * 0.5f, (a.y + b.y) * 0.5f);
        }
    }
}
