/*
 * Base of every object content kind, and the single place where a ContentTypePb message is turned
 * back into the matching subclass. Equality and hashing both go through ToPb, so subclasses only
 * need to build their message correctly to compare by content.
 */
using System;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// What a created object holds. Each kind converts to and from <see cref="ContentTypePb"/>.
    /// </summary>
    public abstract class ContentTypeLive
    {
        public abstract ContentTypePb ToPb();

        /// <summary>Two content types are equal when they hold the same content (their messages are equal).</summary>
        public override bool Equals(object obj) => obj is ContentTypeLive other && Equals(ToPb(), other.ToPb());

        /// <summary>
        /// Hashes the freshly built message, so any two objects that Equals calls equal hash alike.
        /// Every call builds a new message, which makes hashing cost as much as a conversion.
        /// </summary>
        public override int GetHashCode() => ToPb().GetHashCode();

        /// <summary>
        /// Picks the subclass by the oneof case the message holds and copies that case's fields
        /// into its constructor or initialiser. Usersboard and BlankMaterial carry no fields.
        /// </summary>
        public static ContentTypeLive FromPb(ContentTypePb pb)
        {
            switch (pb?.KindCase)
            {
                // A null message and a message with no case set both give null rather than
                // throwing.
                case null:
                case ContentTypePb.KindOneofCase.None:
                    return null;
                case ContentTypePb.KindOneofCase.Id: return new ContentTypeId(pb.Id.ContentId);
                case ContentTypePb.KindOneofCase.Asset: return new ContentTypeAsset(pb.Asset.ContentId);
                case ContentTypePb.KindOneofCase.Progress:
                    // The wire mode is an int cast straight to ProgressMode, and the text becomes
                    // the Message.
                    return new ContentTypeProgress(new ProgressObject((ProgressObject.ProgressMode)pb.Progress.Mode, pb.Progress.Progress) { Message = LiveIds.FromPbText(pb.Progress.Text) });
                case ContentTypePb.KindOneofCase.Whiteboard: return new ContentTypeWhiteboard { SizeData = BoardSizeDataLive.FromPb(pb.Whiteboard.SizeData) };
                case ContentTypePb.KindOneofCase.Streamboard: return new ContentTypeStreamboard(pb.Streamboard.ConnectionId, pb.Streamboard.UserId);
                case ContentTypePb.KindOneofCase.Usersboard: return new ContentTypeUsersboard();
                case ContentTypePb.KindOneofCase.Textboard: return new ContentTypeTextboard { Text = pb.Textboard.Text };
                case ContentTypePb.KindOneofCase.BlankMaterial: return new ContentTypeBlankMaterial();
                case ContentTypePb.KindOneofCase.ArTracker: return new ContentTypeArTracker(pb.ArTracker.ContentId);
                case ContentTypePb.KindOneofCase.ChatEntry:
                    var c = pb.ChatEntry;
                    // A missing timestamp becomes default(DateTime). A present one comes back from
                    // ToDateTime with Kind Utc, matching what ToPb sent.
                    return new ContentTypeChatEntry(c.ChatText, c.TimeCreated?.ToDateTime() ?? default(DateTime), c.CreatorId, c.ChatType);
                case ContentTypePb.KindOneofCase.CustomContentId:
                    return new LiveRoomConnector.ContentTypeCustomContentId(pb.CustomContentId.CustomType, pb.CustomContentId.ContentId);
                case ContentTypePb.KindOneofCase.CustomWithVelletraContentId:
                    return new LiveRoomConnector.ContentTypeCustomWithVelletraContentId(pb.CustomWithVelletraContentId.CustomType, pb.CustomWithVelletraContentId.ContentId);
                case ContentTypePb.KindOneofCase.Url:
                    return new LiveRoomConnector.ContentTypeUrl(pb.Url.Url_);
                default:
                    // Any case not listed here throws ArgumentException naming it, so each new
                    // kind needs a branch here as well as its own ToPb.
                    throw new ArgumentException($"Unknown content type {pb.KindCase}");
            }
        }
    }
}
