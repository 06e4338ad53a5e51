// Stands in for the Velletra server's transcription service (speech to text, not rebuilt): it hears
// no audio; the text a member says is handed to it, and while the space's transcription is enabled
// that text becomes a transcript entry in the space's journal.
using System;
using System.Linq;
using Google.Protobuf.WellKnownTypes;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Server
{
    /// <summary>
    /// The spaces' transcriber. A space's transcription is enabled while the latest value its journal
    /// gives the room property /room/transcription/enabled is true (Messages Settings, "Transcription
    /// Enabled"). A said text becomes the speaker's voice-to-text chat entry under /chat, the entries
    /// the client lists as its transcript and captions.
    /// </summary>
    public class Transcription
    {
        public const string EnabledProperty = "/room/transcription/enabled";
        private readonly ServerState state;

        public Transcription(ServerState state)
        {
            this.state = state;
        }

        /// <summary>The member says <paramref name="text"/>: a transcript entry in each space they are connected to whose transcription is enabled; returns how many.</summary>
        public int Say(string userId, string text)
        {
            lock (state.Lock)
            {
                var rooms = state.Live.RoomsOf(userId).Where(Enabled).ToArray();
                foreach (var roomId in rooms)
                {
                    var now = Timestamp.FromDateTime(DateTime.UtcNow);
                    var said = new ContentTypePb.Types.ChatEntry { ChatText = text, TimeCreated = now, CreatorId = userId, ChatType = ChatMessageSourceTypeEnum.VoiceToText };
                    var op = new Operation { CreateObject = new OpCreateObject { ObjectContextPath = "/chat/" + ServerData.NewId(), UserId = userId, ObjectType = new ContentTypePb { ChatEntry = said } } };
                    state.Live.Post(roomId, new JournalEntry { Id = ServerData.NewId(), Op = op, UserId = userId, Time = now });
                }
                return rooms.Length;
            }
        }

        private bool Enabled(string roomId)
        {
            var update = state.Data.Room(roomId).journal.Select(e => JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Op?.PropertyUpdate)
                .LastOrDefault(u => u?.Property == EnabledProperty);
            return update?.Assignment?.Boolean?.Generator?.Constant == true;
        }
    }
}
