// Stand-in for Unity's UnityEngine.Event (IMGUIModule): one GUI event. The host sets current while it
// sends OnGUI; code may also build events (for example synthetic key presses for an input field).
namespace UnityEngine
{
    public sealed class Event
    {
        public Event()
        {
        }

        /// <summary>The event being processed (set by the host around OnGUI calls).</summary>
        public static Event current { get; set; }

        public EventType type { get; set; }

        public Vector2 mousePosition { get; set; }

        public Vector2 delta { get; set; }

        public int button { get; set; }

        public EventModifiers modifiers { get; set; }

        public int clickCount { get; set; }

        public char character { get; set; }

        public KeyCode keyCode { get; set; }

        public bool shift
        {
            get { return (modifiers & EventModifiers.Shift) != 0; }
            set { SetModifier(EventModifiers.Shift, value); }
        }

        public bool control
        {
            get { return (modifiers & EventModifiers.Control) != 0; }
            set { SetModifier(EventModifiers.Control, value); }
        }

        public bool alt
        {
            get { return (modifiers & EventModifiers.Alt) != 0; }
            set { SetModifier(EventModifiers.Alt, value); }
        }

        public bool command
        {
            get { return (modifiers & EventModifiers.Command) != 0; }
            set { SetModifier(EventModifiers.Command, value); }
        }

        public bool isKey
        {
            get { return type == EventType.KeyDown || type == EventType.KeyUp; }
        }

        private void SetModifier(EventModifiers modifier, bool on)
        {
            modifiers = on ? modifiers | modifier : modifiers & ~modifier;
        }

        public override string ToString()
        {
            if (isKey)
                return string.Format("Event:{0}   Character:{1}   Modifiers:{2}   KeyCode:{3}", type, (int)character, modifiers, keyCode);
            return string.Format("Event:{0}   Position:{1} Modifiers:{2}", type, mousePosition, modifiers);
        }
    }
}
