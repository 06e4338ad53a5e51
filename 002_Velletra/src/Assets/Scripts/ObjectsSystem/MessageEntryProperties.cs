using System;
using System.Collections.Generic;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;

namespace Assets.Scripts.ObjectsSystem
{
    /// <summary>
    /// The properties of a chat or transcription entry: its text, defined on the entry's container
    /// when the entry is set up.
    /// </summary>
    public class MessageEntryProperties
    {
        private readonly List<IDisposable> registrations = new List<IDisposable>();

        public string Text { get; }
        public ChatMessageSourceTypeEnum ChatType { get; }

        public MessageEntryProperties(string text, ChatMessageSourceTypeEnum chatType)
        {
            Text = text;
            ChatType = chatType;
        }

        /// <summary>
        /// Defines the "text" property with the entry's text as its default value.
        /// </summary>
        public void Setup(PropertySetManager container)
        {
            registrations.Add(container.DefineStringProperty("text", Text, PropertyDefs.Objects_Text_Meta));
        }

        /// <summary>Removes the properties Setup defined.</summary>
        public void Shutdown()
        {
            foreach (var r in registrations)
                r.Dispose();
            registrations.Clear();
        }
    }
}
