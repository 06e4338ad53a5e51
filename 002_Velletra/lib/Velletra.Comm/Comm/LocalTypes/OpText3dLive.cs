using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A text tag placed on an object in space.
    /// </summary>
    public class OpText3dLive : OpCreate3dAnnotationLive
    {
        public OpText3dLive(PropertyId contextualId, PropertyId objectContextPath, Color4F color, string text, string language, float size)
            : base(contextualId, objectContextPath)
        {
            Color = color;
            Text = text;
            Language = language;
            Size = size;
        }

        public Color4F Color { get; set; }

        public string Text { get; set; }

        /// <summary>The language the text is written in; empty when not known.</summary>
        public string Language { get; set; }

        public float Size { get; set; }

        /// <summary>Where the tag is attached, relative to its object.</summary>
        public Float3 Point { get; set; }

        /// <summary>The surface normal at the attachment point.</summary>
        public Float3 Normal { get; set; }

        public OpText3d ToPb()
        {
            return new OpText3d
            {
                ContextualId = LiveIds.ToPb(ContextualId),
                ObjectContextPath = LiveIds.ToPb(ObjectContextPath),
                Color = Color.ToPb(),
                Text = Text ?? "",
                Language = Language ?? "",
                Size = Size,
                Point = Point.ToPb(),
                Normal = Normal.ToPb(),
            };
        }

        public static OpText3dLive FromPb(OpText3d pb)
        {
            return new OpText3dLive(LiveIds.FromPb(pb.ContextualId), LiveIds.FromPb(pb.ObjectContextPath), pb.Color.FromPb(), pb.Text, pb.Language, pb.Size)
            {
                Point = pb.Point.FromPb(),
                Normal = pb.Normal.FromPb(),
            };
        }

        protected override void WriteTo(Operation op) => op.Text3D = ToPb();
    }
}
