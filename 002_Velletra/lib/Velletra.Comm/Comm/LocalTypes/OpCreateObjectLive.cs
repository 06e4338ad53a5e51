using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Creates an object of the room (a model, board, image, asset, chat entry, ...).
    /// </summary>
    public class OpCreateObjectLive : OpCreateNewThingLive
    {
        public OpCreateObjectLive(PropertyId parentId, PropertyId propertyPrefixToCreate, string userId, ContentTypeLive contentType)
            : base(parentId, propertyPrefixToCreate)
        {
            UserId = userId;
            ObjectType = contentType;
        }

        /// <summary>The user who created the object.</summary>
        public string UserId { get; set; }

        /// <summary>The name the chat code uses for <see cref="UserId"/>.</summary>
        public string CreatorId { get => UserId; set => UserId = value; }

        /// <summary>What the object holds.</summary>
        public ContentTypeLive ObjectType { get; set; }

        public OpCreateObject ToPb()
        {
            return new OpCreateObject
            {
                ContextualId = LiveIds.ToPb(ContextualId),
                ObjectContextPath = LiveIds.ToPb(ObjectContextPath),
                UserId = UserId ?? "",
                ObjectType = ObjectType?.ToPb(),
            };
        }

        public static OpCreateObjectLive FromPb(OpCreateObject pb)
        {
            return new OpCreateObjectLive(LiveIds.FromPb(pb.ContextualId), LiveIds.FromPb(pb.ObjectContextPath), pb.UserId, ContentTypeLive.FromPb(pb.ObjectType));
        }

        protected override void WriteTo(Operation op) => op.CreateObject = ToPb();
    }
}
