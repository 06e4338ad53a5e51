using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Which avatar body a user chose and where it comes from. A record, so a changed copy is made
    /// with a <c>with</c> expression.
    /// </summary>
    public record AvatarSelectionDataLive
    {
        public enum AvatarSelectionSourceEnum
        {
            /// <summary>A body from the avatar library (ContentId).</summary>
            Library = 0,

            /// <summary>The profile menu's name for a content body (<see cref="Library"/>).</summary>
            AvatarGen = Library,

            /// <summary>A Ready Player Me avatar (ReadyPlayerMeId).</summary>
            ReadyPlayerMe = 2,

            /// <summary>The avatar display's name for <see cref="ReadyPlayerMe"/>.</summary>
            RpmContent = ReadyPlayerMe,

            /// <summary>The avatar display's name for a content body (<see cref="Library"/>).</summary>
            SpecificContentLocation = Library,
        }

        public AvatarSelectionSourceEnum AvatarSelectionSource { get; set; }

        public string ContentId { get; set; }

        public string ReadyPlayerMeId { get; set; }

        public AvatarSelectionData ToPb()
        {
            return new AvatarSelectionData
            {
                Source = (AvatarSelectionData.Types.AvatarSelectionSource)AvatarSelectionSource,
                ContentId = ContentId ?? "",
                ReadyPlayerMeId = ReadyPlayerMeId ?? "",
            };
        }

        public static AvatarSelectionDataLive FromPb(AvatarSelectionData pb)
        {
            if (pb == null)
                return null;
            return new AvatarSelectionDataLive
            {
                AvatarSelectionSource = (AvatarSelectionSourceEnum)pb.Source,
                ContentId = LiveIds.FromPbText(pb.ContentId),
                ReadyPlayerMeId = LiveIds.FromPbText(pb.ReadyPlayerMeId),
            };
        }
    }
}
