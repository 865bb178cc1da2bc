// Stand-in for Unity's Input: a queue of key presses that the host or a test feeds; each frame takes
// the next press as "down" this frame and "up" the frame after. Unity is not available here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333,
        Joystick1Button0 = 350, Joystick1Button1 = 351
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly Queue<KeyCode> pending = new Queue<KeyCode>();
        static KeyCode down = KeyCode.None;
        static KeyCode up = KeyCode.None;

        /// <summary>Queues a key press; it is "down" during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pending.Enqueue(key);
        }

        internal static void NextFrame()
        {
            up = down;
            down = pending.Count > 0 ? pending.Dequeue() : KeyCode.None;
        }

        internal static void Clear()
        {
            pending.Clear();
            down = KeyCode.None;
            up = KeyCode.None;
        }

        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && down == key; }
        /// <summary>
        /// Unlike Unity, where GetKey stays true on every frame the key is held, a press here
        /// counts only during its one "down" frame, so this behaves the same as GetKeyDown.
        /// </summary>
        public static bool GetKey(KeyCode key) { return key != KeyCode.None && down == key; }
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && up == key; }
        /// <summary>
        /// The name is matched against the lowercased enum name, so a Unity key name with a space
        /// such as "left shift" never matches. An unknown name gives false here, where Unity
        /// throws.
        /// </summary>
        public static bool GetKeyDown(string name) { return down != KeyCode.None && down.ToString().ToLowerInvariant() == name.ToLowerInvariant(); }
        public static bool GetKey(string name) { return GetKeyDown(name); }
        public static bool GetKeyUp(string name) { return up != KeyCode.None && up.ToString().ToLowerInvariant() == name.ToLowerInvariant(); }
        public static bool GetMouseButtonDown(int button) { return down == KeyCode.Mouse0 + button; }
        public static bool GetMouseButton(int button) { return down == KeyCode.Mouse0 + button; }
        public static bool GetMouseButtonUp(int button) { return up == KeyCode.Mouse0 + button; }
        /// <summary>
        /// Buttons here are always false and axes always 0, whereas Unity reads the buttons and
        /// axes set up in its Input Manager.
        /// </summary>
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButton(string name) { return false; }
        public static bool GetButtonUp(string name) { return false; }
        public static float GetAxis(string name) { return 0f; }
        public static float GetAxisRaw(string name) { return 0f; }
        public static bool anyKeyDown { get { return down != KeyCode.None; } }
        public static bool anyKey { get { return down != KeyCode.None; } }
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static string inputString { get { return string.Empty; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool touchSupported { get { return false; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static Touch[] touches { get { return new Touch[0]; } }
    }
}
