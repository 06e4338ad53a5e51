// Part of the Unity engine stand-in: the input state the host (example program, tests) sets for
// UnityEngine.Input. Presses and releases made between frames show as GetKeyDown/GetKeyUp in the next frame.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace UnityHost
{
    public static class HostInput
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly StringBuilder s_PendingText = new StringBuilder();
        static Vector3 s_PendingMouse;
        static Vector3 s_LastFrameMouse;
        static Vector2 s_PendingScroll;

        public static Vector3 MousePosition { get; private set; }
        public static Vector2 ScrollDelta { get; private set; }
        public static string FrameText { get; private set; } = string.Empty;
        public static string CompositionString { get; set; } = string.Empty;
        public static Touch[] Touches { get; set; } = new Touch[0];
        public static bool TouchSupported { get; set; }

        /// <summary>
        /// Presses (true) or releases (false) a key or mouse button (KeyCode.Mouse0..6). A pressed
        /// Return or Enter types "\n" and Backspace "\b", as Input.inputString shows them.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key))
            {
                s_PendingDown.Add(key);
                if (key == KeyCode.Return || key == KeyCode.KeypadEnter) s_PendingText.Append('\n');
                else if (key == KeyCode.Backspace) s_PendingText.Append('\b');
            }
            else if (!down && s_Held.Remove(key)) s_PendingUp.Add(key);
        }

        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

        /// <summary>Moves the mouse (pixels, origin bottom-left); Input.mousePosition shows it from the next frame.</summary>
        public static void SetMousePosition(Vector2 position)
        {
            s_PendingMouse = new Vector3(position.x, position.y, 0f);
            if (Time.frameCount == 0) MousePosition = s_LastFrameMouse = s_PendingMouse;
        }

        public static void Scroll(Vector2 delta) { s_PendingScroll += delta; }

        /// <summary>Characters typed before the next frame (Input.inputString).</summary>
        public static void TypeText(string text) { s_PendingText.Append(text); }

        internal static bool IsHeld(KeyCode key) { return s_Held.Contains(key); }
        internal static bool WentDown(KeyCode key) { return s_Down.Contains(key); }
        internal static bool WentUp(KeyCode key) { return s_Up.Contains(key); }
        internal static IEnumerable<KeyCode> KeysWentDown { get { return s_Down; } }
        internal static IEnumerable<KeyCode> KeysWentUp { get { return s_Up; } }

        internal static float Axis(string name)
        {
            switch (name)
            {
                // The axis jumps straight to -1, 0 or 1 from the held keys, as Input.GetAxisRaw
                // gives, whereas Unity's default Horizontal and Vertical axes ramp toward those
                // values over several frames through gravity and sensitivity.
                case "Horizontal": return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
                case "Mouse X": return (MousePosition.x - s_LastFrameMouse.x) * 0.1f;
                case "Mouse Y": return (MousePosition.y - s_LastFrameMouse.y) * 0.1f;
                case "Mouse ScrollWheel": return ScrollDelta.y * 0.1f;
                default: throw new ArgumentException("Input Axis " + name + " is not setup.");
            }
        }

        static float KeyAxis(KeyCode a, KeyCode b) { return s_Held.Contains(a) || s_Held.Contains(b) ? 1f : 0f; }

        /// <summary>Default virtual buttons: Fire1..3 (ctrl/mouse), Jump (space), Submit, Cancel; true in the frame one went down.</summary>
        internal static bool ButtonDown(string name)
        {
            KeyCode[] keys;
            switch (name)
            {
                case "Fire1": keys = new[] { KeyCode.LeftControl, KeyCode.Mouse0 }; break;
                case "Fire2": keys = new[] { KeyCode.LeftAlt, KeyCode.Mouse1 }; break;
                case "Fire3": keys = new[] { KeyCode.LeftShift, KeyCode.Mouse2 }; break;
                case "Jump": keys = new[] { KeyCode.Space }; break;
                case "Submit": keys = new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space }; break;
                case "Cancel": keys = new[] { KeyCode.Escape }; break;
                default: throw new ArgumentException("Input Button " + name + " is not setup.");
            }
            foreach (KeyCode k in keys)
            {
                if (WentDown(k)) return true;
            }
            return false;
        }

        internal static void BeginFrame()
        {
            s_Down = s_PendingDown;
            s_Up = s_PendingUp;
            s_PendingDown = new HashSet<KeyCode>();
            s_PendingUp = new HashSet<KeyCode>();
            s_LastFrameMouse = MousePosition;
            MousePosition = s_PendingMouse;
            ScrollDelta = s_PendingScroll;
            s_PendingScroll = Vector2.zero;
            FrameText = s_PendingText.ToString();
            s_PendingText.Clear();
        }

        public static void Reset()
        {
            s_Held.Clear();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_PendingText.Clear();
            FrameText = string.Empty;
            CompositionString = string.Empty;
            Touches = new Touch[0];
            ScrollDelta = Vector2.zero;
            s_PendingScroll = Vector2.zero;
        }
    }
}
