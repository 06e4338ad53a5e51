/*
 * Holds one chat entry (text, creation time, author id and source type) and builds its
 * ContentTypePb. Reading it back is done in ContentTypeLive.FromPb.
 */
using System;
using Google.Protobuf.WellKnownTypes;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A chat message or a speech transcription, kept in the room as an object.
    /// </summary>
    public class ContentTypeChatEntry : ContentTypeLive
    {
        public ContentTypeChatEntry(string chatText, DateTime timeCreated, string creatorId, ChatMessageSourceTypeEnum chatType)
        {
            ChatText = chatText;
            TimeCreated = timeCreated;
            CreatorId = creatorId;
            ChatType = chatType;
        }

        public string ChatText { get; set; }

        /// <summary>UTC.</summary>
        public DateTime TimeCreated { get; set; }

        /// <summary>The user id of the author.</summary>
        public string CreatorId { get; set; }

        public ChatMessageSourceTypeEnum ChatType { get; set; }

        public override ContentTypePb ToPb()
        {
            // Protobuf string fields reject null, so missing text and ids go out as empty strings.
            // Timestamp.FromDateTime throws unless Kind is Utc. ToUniversalTime treats a Local or
            // Unspecified value as local time and shifts it. SpecifyKind then marks the result
            // Utc.
            return new ContentTypePb
            {
                ChatEntry = new ContentTypePb.Types.ChatEntry
                {
                    ChatText = ChatText ?? "",
                    TimeCreated = Timestamp.FromDateTime(DateTime.SpecifyKind(TimeCreated.ToUniversalTime(), DateTimeKind.Utc)),
                    CreatorId = CreatorId ?? "",
                    ChatType = ChatType,
                },
            };
        }
    }
}
