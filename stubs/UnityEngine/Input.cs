// Stand-in for UnityEngine's Input and KeyCode (engine not available here): keys and mouse buttons set by the host (the player program), cleared frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
    // Host API (for the player program and tests):
    //   Input.SimulateKeyDown(key)   key goes down: GetKeyDown is true in the next frame, GetKey until SimulateKeyUp.
    //   Input.SimulateKeyUp(key)     key goes up: GetKeyUp is true in the next frame.
    //   Input.SimulateKeyPress(key)  a tap: down in the next frame, up (GetKeyUp) in the frame after.
    //   Input.SimulateMouseDown(b) / SimulateMouseUp(b) / SimulateMousePosition(pos)  the same for mouse buttons 0-2.
    //   Input.EndFrame()             called by Engine.Step at the end of every frame: clears the down/up flags.
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _tapped = new HashSet<KeyCode>();
        private static Vector3 _mousePosition;

        public static Vector3 mousePosition { get { return _mousePosition; } }
        public static int touchCount { get { return 0; } }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
        public static bool GetMouseButton(int button) { return _held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return _down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return _up.Contains(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }

        public static void SimulateKeyDown(KeyCode key)
        {
            _down.Add(key);
            _held.Add(key);
        }

        public static void SimulateKeyUp(KeyCode key)
        {
            _up.Add(key);
            _held.Remove(key);
        }

        public static void SimulateKeyPress(KeyCode key)
        {
            SimulateKeyDown(key);
            _tapped.Add(key);
        }

        public static void SimulateMouseDown(int button) { SimulateKeyDown(KeyCode.Mouse0 + button); }
        public static void SimulateMouseUp(int button) { SimulateKeyUp(KeyCode.Mouse0 + button); }
        public static void SimulateMousePosition(Vector3 position) { _mousePosition = position; }

        public static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
            foreach (KeyCode key in _tapped)
            {
                _held.Remove(key);
                _up.Add(key);
            }
            _tapped.Clear();
        }
    }

    // Values as in the engine, so a KeyCode read from text or cast from int matches.
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
