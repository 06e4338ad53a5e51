/*
 * Describes a stroke drawn in space on an object: ids, colour, width, and two ordered lists of
 * points and per-point normals. ToPb and FromPb map it to OpLine3d, and WriteTo places that
 * message in an Operation.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A stroke drawn in space, attached to an object.
    /// </summary>
    public class OpLine3dLive : OpCreate3dAnnotationLive
    {
        public OpLine3dLive(PropertyId contextualId, PropertyId objectContextPath, Color4F color, float width)
            : base(contextualId, objectContextPath)
        {
            Color = color;
            Width = width;
        }

        public Color4F Color { get; set; }

        public float Width { get; set; }

        /// <summary>The stroke's points relative to its object, in drawing order.</summary>
        public List<Float3> Points { get; set; } = new List<Float3>();

        /// <summary>The facing of the stroke at each point.</summary>
        public List<Float3> Normals { get; set; } = new List<Float3>();

        public OpLine3d ToPb()
        {
            var pb = new OpLine3d
            {
                ContextualId = LiveIds.ToPb(ContextualId),
                ObjectContextPath = LiveIds.ToPb(ObjectContextPath),
                Color = Color.ToPb(),
                Width = Width,
            };
            // Points and Normals are copied separately, each only when not null. A null list gives
            // an empty repeated field.
            if (Points != null)
                pb.Points.AddRange(Points.Select(p => p.ToPb()));
            if (Normals != null)
                pb.Normals.AddRange(Normals.Select(p => p.ToPb()));
            return pb;
        }

        public static OpLine3dLive FromPb(OpLine3d pb)
        {
            // Both lists always come back as new lists, empty when the message has none, never
            // null.
            return new OpLine3dLive(LiveIds.FromPb(pb.ContextualId), LiveIds.FromPb(pb.ObjectContextPath), pb.Color.FromPb(), pb.Width)
            {
                Points = pb.Points.Select(p => p.FromPb()).ToList(),
                Normals = pb.Normals.Select(p => p.FromPb()).ToList(),
            };
        }

        /// <summary>
        /// Setting Line3D selects that case of the operation's oneof, replacing any case set
        /// before.
        /// </summary>
        protected override void WriteTo(Operation op) => op.Line3D = ToPb();
    }
}
