// Stand-in for the Unity engine's input and screen: Input (keys, Fire1/mouse, no touches), KeyCode, Touch, Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        RightArrow = 275, LeftArrow = 276, Menu = 319
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool down, up, held;
        public static Vector3 mousePosition { get; internal set; }
        internal static Vector3 pressPosition;
        /// <summary>
        /// touchCount is always 0 and touches always empty in this stub, unlike Unity, which
        /// reports the touches on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && down; }
        public static bool GetButton(string buttonName) { return buttonName == "Fire1" && held; }
        public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && up; }

        internal static void Clear() { keys.Clear(); down = false; up = false; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 480;
        public static int height { get; set; } = 800;
    }
}
