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
            container.DefineStringProperty("text", Text, PropertyDefs.Objects_Text_Meta);
        }

        /// <summary>
        /// The text stays defined on the entry's container: the lists that showed the entry drop its
        /// rows a scheduler turn after the entry goes (NotifyListRangeGrabberDelayed), and a
        /// transcript row reads the text until then.
        /// </summary>
        public void Shutdown()
        {
        }
    }
}
