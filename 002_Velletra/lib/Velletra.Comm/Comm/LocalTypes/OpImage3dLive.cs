using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// An image tag placed on an object in space.
    /// </summary>
    public class OpImage3dLive : OpCreate3dAnnotationLive
    {
        public OpImage3dLive(PropertyId contextualId, PropertyId objectContextPath, ContentTypeLive image, float height)
            : base(contextualId, objectContextPath)
        {
            Image = image;
            Height = height;
        }

        /// <summary>The image content, or a progress placeholder while it uploads.</summary>
        public ContentTypeLive Image { get; set; }

        public float Height { get; set; }

        /// <summary>Where the tag is attached, relative to its object.</summary>
        public Float3 Point { get; set; }

        /// <summary>The surface normal at the attachment point.</summary>
        public Float3 Normal { get; set; }

        public OpImage3d ToPb()
        {
            return new OpImage3d
            {
                ContextualId = LiveIds.ToPb(ContextualId),
                ObjectContextPath = LiveIds.ToPb(ObjectContextPath),
                Image = Image?.ToPb(),
                Height = Height,
                Point = Point.ToPb(),
                Normal = Normal.ToPb(),
            };
        }

        public static OpImage3dLive FromPb(OpImage3d pb)
        {
            return new OpImage3dLive(LiveIds.FromPb(pb.ContextualId), LiveIds.FromPb(pb.ObjectContextPath), ContentTypeLive.FromPb(pb.Image), pb.Height)
            {
                Point = pb.Point.FromPb(),
                Normal = pb.Normal.FromPb(),
            };
        }

        protected override void WriteTo(Operation op) => op.Image3D = ToPb();
    }
}
