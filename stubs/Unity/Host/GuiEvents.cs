// Part of the Unity engine stand-in: the IMGUI pass. After rendering, each frame's input becomes
// UnityEngine.Event objects (keys, typed characters, mouse buttons, scroll wheel, then Layout and
// Repaint) and OnGUI runs on every active script once per event with Event.current set.
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
    internal static class GuiEvents
    {
        static readonly KeyCode[] s_MouseButtons = { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2 };

        static EventModifiers Modifiers()
        {
            EventModifiers m = EventModifiers.None;
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) m |= EventModifiers.Shift;
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) m |= EventModifiers.Control;
            if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) m |= EventModifiers.Alt;
            if (Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand)) m |= EventModifiers.Command;
            return m;
        }

        static List<Event> FrameEvents()
        {
            List<Event> events = new List<Event>();
            EventModifiers mods = Modifiers();
            Vector2 mouse = Input.mousePosition;
            Vector2 guiMouse = new Vector2(mouse.x, Screen.height - mouse.y);
            foreach (KeyCode key in HostInput.KeysWentDown)
            {
                if (key >= KeyCode.Mouse0) continue;
                events.Add(new Event { type = EventType.KeyDown, keyCode = key, modifiers = mods, mousePosition = guiMouse });
            }
            foreach (char c in Input.inputString)
            {
                events.Add(new Event { type = EventType.KeyDown, character = c, modifiers = mods, mousePosition = guiMouse });
            }
            foreach (KeyCode key in HostInput.KeysWentUp)
            {
                if (key >= KeyCode.Mouse0) continue;
                events.Add(new Event { type = EventType.KeyUp, keyCode = key, modifiers = mods, mousePosition = guiMouse });
            }
            for (int b = 0; b < s_MouseButtons.Length; b++)
            {
                // clickCount is always 1 here, and no MouseDrag events are made, whereas Unity
                // reports 2 for a double-click and sends MouseDrag while a button is held and the
                // mouse moves.
                if (Input.GetKeyDown(s_MouseButtons[b])) events.Add(new Event { type = EventType.MouseDown, button = b, clickCount = 1, modifiers = mods, mousePosition = guiMouse });
                if (Input.GetKeyUp(s_MouseButtons[b])) events.Add(new Event { type = EventType.MouseUp, button = b, clickCount = 1, modifiers = mods, mousePosition = guiMouse });
            }
            Vector2 scroll = Input.mouseScrollDelta;
            if (scroll != Vector2.zero)
            {
                events.Add(new Event { type = EventType.ScrollWheel, delta = new Vector2(scroll.x, -scroll.y) * 3f, modifiers = mods, mousePosition = guiMouse });
            }
            // Layout is sent once per frame, after all input events, whereas Unity sends a Layout
            // event before each input event and before Repaint.
            events.Add(new Event { type = EventType.Layout, modifiers = mods, mousePosition = guiMouse });
            events.Add(new Event { type = EventType.Repaint, modifiers = mods, mousePosition = guiMouse });
            return events;
        }

        internal static void Dispatch()
        {
            List<Behaviour> receivers = new List<Behaviour>();
            foreach (Behaviour b in Engine.Behaviours)
            {
                if (Messages.Find(b.GetType(), "OnGUI") != null) receivers.Add(b);
            }
            if (receivers.Count == 0) return;
            foreach (Event e in FrameEvents())
            {
                Event.current = e;
                foreach (Behaviour b in receivers)
                {
                    if (b.m_Destroyed || !b.m_Started || !b.isActiveAndEnabled) continue;
                    Messages.Send(b, "OnGUI");
                }
            }
            Event.current = null;
        }
    }
}
