/*
 * Holds the connection id and user id of a streaming board and writes them into the Streamboard
 * case of ContentTypePb.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A board showing a user's video stream.
    /// </summary>
    public class ContentTypeStreamboard : ContentTypeBoard
    {
        public ContentTypeStreamboard(string connectionId, string userId)
        {
            ConnectionId = connectionId;
            UserId = userId;
        }

        /// <summary>The streaming user's connection.</summary>
        public string ConnectionId { get; set; }

        public string UserId { get; set; }

        public override ContentTypePb ToPb()
        {
            // Protobuf string fields reject null, so a missing id is sent as an empty string and
            // comes back empty, not null.
            return new ContentTypePb
            {
                Streamboard = new ContentTypePb.Types.Streamboard { ConnectionId = ConnectionId ?? "", UserId = UserId ?? "" },
            };
        }
    }
}
