/*
 * A mutable copy of the user's avatar appearance, mapped to and from the UserAvatarData message.
 * Clone gives an independent copy to edit, and Equals compares by value, so an edited copy can be
 * checked against the saved one. FromPb returns null for a null message.
 */
using System;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// How a user's avatar looks: body, hands, colours, scales and hand visibility. Compares by
    /// value, so an edited copy can be checked against the saved one.
    /// </summary>
    public class AvatarDataLive : IEquatable<AvatarDataLive>
    {
        public AvatarSelectionDataLive AvatarBody { get; set; } = new AvatarSelectionDataLive();

        /// <summary>The library content of the hands; null for the default hands.</summary>
        public ContentTypeId AvatarHands { get; set; }

        public Color4F PrimaryColor { get; set; } = Color4F.Cyan;

        public Color4F SecondaryColor { get; set; } = Color4F.White;

        public float BodyScale { get; set; } = 1f;

        public float HandsScale { get; set; } = 1f;

        /// <summary>Whether the user sees their own avatar hands.</summary>
        public bool ShowHandsLocal { get; set; } = true;

        /// <summary>Whether others see this avatar's hands.</summary>
        public bool ShowHandsRemote { get; set; } = true;

        public AvatarDataLive Clone()
        {
            var copy = (AvatarDataLive)MemberwiseClone();
            // The with expression copies the body record, so changing the copy's body properties
            // leaves the original's body alone; MemberwiseClone alone would share it.
            copy.AvatarBody = AvatarBody == null ? null : AvatarBody with { };
            // A new ContentTypeId with the same content id, because ContentId is settable and a
            // shared instance would tie both copies together.
            copy.AvatarHands = AvatarHands == null ? null : new ContentTypeId(AvatarHands.ContentId);
            return copy;
        }

        public UserAvatarData ToPb()
        {
            return new UserAvatarData
            {
                AvatarBody = AvatarBody?.ToPb(),
                AvatarHandsContentId = AvatarHands?.ContentId ?? "",
                PrimaryColor = PrimaryColor.ToPb(),
                SecondaryColor = SecondaryColor.ToPb(),
                BodyScale = BodyScale,
                HandsScale = HandsScale,
                ShowHandsLocal = ShowHandsLocal,
                ShowHandsRemote = ShowHandsRemote,
            };
        }

        public static AvatarDataLive FromPb(UserAvatarData pb)
        {
            if (pb == null)
                return null;
            // An empty hands id reads back as null (default hands), and a missing colour message
            // reads as zero, not as the Cyan or White defaults.
            return new AvatarDataLive
            {
                AvatarBody = AvatarSelectionDataLive.FromPb(pb.AvatarBody),
                AvatarHands = string.IsNullOrEmpty(pb.AvatarHandsContentId) ? null : new ContentTypeId(pb.AvatarHandsContentId),
                PrimaryColor = pb.PrimaryColor.FromPb(),
                SecondaryColor = pb.SecondaryColor.FromPb(),
                BodyScale = pb.BodyScale,
                HandsScale = pb.HandsScale,
                ShowHandsLocal = pb.ShowHandsLocal,
                ShowHandsRemote = pb.ShowHandsRemote,
            };
        }

        public bool Equals(AvatarDataLive other)
        {
            // Hands are compared by content id only, so null hands and hands with a null id count
            // as equal; the scales use exact float equality.
            return other != null
                && Equals(AvatarBody, other.AvatarBody)
                && AvatarHands?.ContentId == other.AvatarHands?.ContentId
                && PrimaryColor.Equals(other.PrimaryColor)
                && SecondaryColor.Equals(other.SecondaryColor)
                && BodyScale == other.BodyScale
                && HandsScale == other.HandsScale
                && ShowHandsLocal == other.ShowHandsLocal
                && ShowHandsRemote == other.ShowHandsRemote;
        }

        public override bool Equals(object obj) => Equals(obj as AvatarDataLive);

        /// <summary>
        /// Hashes the fields Equals compares, with the hands by content id, so equal objects hash
        /// alike.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(AvatarBody, AvatarHands?.ContentId, PrimaryColor, SecondaryColor, BodyScale, HandsScale, ShowHandsLocal, ShowHandsRemote);
    }
}
