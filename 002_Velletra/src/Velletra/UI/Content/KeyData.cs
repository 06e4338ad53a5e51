/*
 * Describes one serialized on-screen keyboard key and turns a press into Unity keyboard events.
 * The key type picks the output: a bare key code, a newline character, one event per character of
 * a stored string, or a single character that switches to its shifted form. Every event produced
 * is a KeyDown carrying the shift flag passed in.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Velletra.UI.Content
{
    [System.Serializable]
    public class KeyData
    {
        public enum KeyType
        {
            Character,
            KeyCode,
            String,
            Newline
        }

        [SerializeField]
        KeyType keyType;

        [SerializeField]
        char _character;

        [SerializeField]
        char _characterShifted;

        [SerializeField]
        string _message;

        [SerializeField]
        KeyCode _keyCode;

        /// <summary>
        /// Only character keys change their label with shift, and the space character is excluded;
        /// key-code, string and newline keys never respond.
        /// </summary>
        public bool VisuallyRespondsToShift() {
            return keyType == KeyType.Character && _character != ' ';
        }

        public string GetShiftedText(bool shifted) {
            return (shifted ? _characterShifted : _character).ToString();
        }

        public List<Event> GetEvent(bool shifted)
        {
            if (keyType == KeyType.KeyCode)
            {
                // Key-code events set no character, only the key code.
                var e = new Event
                {
                    keyCode = _keyCode,
                    shift = shifted,
                    type = EventType.KeyDown,
                };

                return new List<Event> { e };
            }

            if (keyType == KeyType.Newline)
            {
                var e = new Event
                {
                    character = '\n',
                    shift = shifted,
                    type = EventType.KeyDown,
                };

                return new List<Event> { e };
            }

            if (keyType == KeyType.String)
            {
                var ret = new List<Event>();

                // An empty message yields an empty list, so the key sends nothing.
                foreach (var ch in _message)
                {
                    var e = new Event {
                        character = ch,
                        shift = shifted,
                        type = EventType.KeyDown,
                    };
                    ret.Add(e);
                }

                return ret;
            }

            {
                // Character keys fall through to here; a key set up with 'a' and 'A' produces 'A'
                // when shifted is true and 'a' otherwise.
                var e = new Event {
                    character = shifted ? _characterShifted : _character,
                    shift = shifted,
                    type = EventType.KeyDown,
                };

                return new List<Event>{e};
            }
        }
    }
}
