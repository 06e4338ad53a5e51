// Stand-in for UnityEngine.Input (Unity engine, legacy input manager): keys, mouse, axes and touches
// read from the state the host sets through UnityHost.HostInput.
using System;
using UnityHost;

namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return HostInput.IsHeld(key); }
        public static bool GetKeyDown(KeyCode key) { return HostInput.WentDown(key); }
        public static bool GetKeyUp(KeyCode key) { return HostInput.WentUp(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool anyKey { get { return HostInput.AnyHeld; } }
        public static bool anyKeyDown { get { return HostInput.AnyDown; } }

        public static Vector3 mousePosition { get { return HostInput.MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return HostInput.ScrollDelta; } }
        public static bool mousePresent { get { return true; } }

        public static string inputString { get { return HostInput.FrameText; } }
        public static string compositionString { get { return HostInput.CompositionString; } }
        public static Vector2 compositionCursorPos { get; set; }
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static bool imeIsSelected { get { return HostInput.CompositionString.Length > 0; } }

        public static bool touchSupported { get { return HostInput.TouchSupported; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static int touchCount { get { return HostInput.Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])HostInput.Touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= HostInput.Touches.Length) throw new ArgumentException("Index out of bounds.");
            return HostInput.Touches[index];
        }

        /// <summary>Named axes as in Unity's default input manager: arrows/WASD, mouse movement, scroll wheel.</summary>
        public static float GetAxis(string axisName) { return HostInput.Axis(axisName); }

        public static float GetAxisRaw(string axisName)
        {
            float v = HostInput.Axis(axisName);
            return v > 0f ? 1f : v < 0f ? -1f : 0f;
        }

        public static bool GetButton(string buttonName) { return HostInput.Button(buttonName, 0); }
        public static bool GetButtonDown(string buttonName) { return HostInput.Button(buttonName, 1); }
        public static bool GetButtonUp(string buttonName) { return HostInput.Button(buttonName, 2); }

        public static void ResetInputAxes() { HostInput.Reset(); }

        static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            switch (name.ToLowerInvariant())
            {
                case "space": return KeyCode.Space;
                case "return": case "enter": return KeyCode.Return;
                case "escape": return KeyCode.Escape;
                case "tab": return KeyCode.Tab;
                case "backspace": return KeyCode.Backspace;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
            }
            if (name.Length == 1 && char.IsLetterOrDigit(name[0]))
            {
                char c = char.ToLowerInvariant(name[0]);
                return char.IsDigit(c) ? KeyCode.Alpha0 + (c - '0') : (KeyCode)c;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
