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

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static Vector3 mousePosition { get { return HostInput.MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return HostInput.ScrollDelta; } }
        /// <summary>
        /// Always true here; Unity reports whether a mouse is actually connected.
        /// </summary>
        public static bool mousePresent { get { return true; } }

        public static string inputString { get { return HostInput.FrameText; } }
        public static string compositionString { get { return HostInput.CompositionString; } }
        public static IMECompositionMode imeCompositionMode { get; set; }

        public static bool touchSupported { get { return HostInput.TouchSupported; } }
        public static int touchCount { get { return HostInput.Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])HostInput.Touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= HostInput.Touches.Length) throw new ArgumentException("Index out of bounds.");
            return HostInput.Touches[index];
        }

        /// <summary>Named axes as in Unity's default input manager: arrows/WASD, mouse movement, scroll wheel.</summary>
        public static float GetAxis(string axisName) { return HostInput.Axis(axisName); }

        /// <summary>
        /// Reduces every axis to its sign; Unity's raw mouse axes give the unsmoothed movement
        /// delta, not only -1, 0 or 1.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            float v = HostInput.Axis(axisName);
            return v > 0f ? 1f : v < 0f ? -1f : 0f;
        }

        public static bool GetButtonDown(string buttonName) { return HostInput.ButtonDown(buttonName); }
    }
}
