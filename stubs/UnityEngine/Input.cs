// Stand-in for Unity's Input: mouse, touches, keys, the wheel and the device orientation, set by the host from
// typed commands (SetMouse, SetTouches, PressKey, SetWheel, deviceOrientation) and read by the game each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        private static readonly bool[] s_Mouse = new bool[3];
        private static readonly bool[] s_MouseDown = new bool[3];
        private static readonly bool[] s_MouseUp = new bool[3];
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        private static Touch[] s_Touches = new Touch[0];
        private static Vector3 s_LastMouse;

        public static Vector3 mousePosition { get; private set; }

        public static Vector2 mouseScrollDelta { get; private set; }

        /// <summary>
        /// Settable here so the host can change it, whereas Unity's deviceOrientation is read-only.
        /// </summary>
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch[] touches { get { return s_Touches.ToArray(); } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetMouseButton(int button) { return s_Mouse[button]; }

        public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }

        public static bool GetMouseButtonUp(int button) { return s_MouseUp[button]; }

        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key); }

        /// <summary>
        /// An axis name other than these five gives 0 in this stub, whereas Unity throws an
        /// ArgumentException. Horizontal and Vertical also jump straight to -1, 0 or 1 here,
        /// without the smoothing that Unity's GetAxis applies.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse ScrollWheel": return mouseScrollDelta.y * 0.1f;
                case "Mouse X": return (mousePosition.x - s_LastMouse.x) * 0.1f;
                case "Mouse Y": return (mousePosition.y - s_LastMouse.y) * 0.1f;
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                default: return 0f;
            }
        }

        // ---- the host's side ----

        /// <summary>Moves the mouse and sets the left button; a change of the button is a down or up this frame.</summary>
        public static void SetMouse(Vector2 position, bool leftPressed)
        {
            mousePosition = new Vector3(position.x, position.y, 0f);
            if (leftPressed != s_Mouse[0])
            {
                if (leftPressed) s_MouseDown[0] = true; else s_MouseUp[0] = true;
            }
            s_Mouse[0] = leftPressed;
        }

        public static void SetTouches(params Touch[] touches) { s_Touches = touches; }

        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }

        public static void SetWheel(float delta) { mouseScrollDelta = new Vector2(0f, delta); }

        internal static void EndFrame()
        {
            s_LastMouse = mousePosition;
            Array.Clear(s_MouseDown, 0, 3);
            Array.Clear(s_MouseUp, 0, 3);
            s_KeysDown.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(s_Mouse, 0, 3);
            s_KeysHeld.Clear();
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
            deviceOrientation = DeviceOrientation.Portrait;
        }
    }

    public struct LayerMask
    {
        private int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
    }
}
