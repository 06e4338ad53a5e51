/*
 * Extension methods map the engine-free vectors, colours and property ids to their protobuf
 * messages and back, field by field. Only the FromPb side tolerates a null message: it reads as
 * all-zero components, so optional message fields can be read without checks.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LiveTypes
{
    /// <summary>
    /// Conversions between the engine-free value types and their protobuf forms.
    /// </summary>
    public static class PbConversions
    {
        public static Float2Pb ToPb(this Float2 v) => new Float2Pb { X = v.x, Y = v.y };

        public static Float3Pb ToPb(this Float3 v) => new Float3Pb { X = v.x, Y = v.y, Z = v.z };

        public static Float4Pb ToPb(this Float4 v) => new Float4Pb { X = v.x, Y = v.y, Z = v.z, W = v.w };

        public static Color4Pb ToPb(this Color4F c) => new Color4Pb { R = c.r, G = c.g, B = c.b, A = c.a };

        public static PropertyIdPb ToPb(this PropertyId id) => new PropertyIdPb { Id = id?.ToString() ?? "" };

        /// <summary>A missing message reads as zero.</summary>
        public static Float2 FromPb(this Float2Pb v) => v == null ? new Float2(0, 0) : new Float2(v.X, v.Y);

        public static Float3 FromPb(this Float3Pb v) => v == null ? new Float3(0, 0, 0) : new Float3(v.X, v.Y, v.Z);

        public static Float4 FromPb(this Float4Pb v) => v == null ? new Float4(0, 0, 0, 0) : new Float4(v.X, v.Y, v.Z, v.W);

        public static Color4F FromPb(this Color4Pb c) => c == null ? new Color4F(0, 0, 0, 0) : new Color4F(c.R, c.G, c.B, c.A);

        /// <summary>
        /// A null message or a null Id yields a PropertyId built from the empty string rather than
        /// null; LiveIds.FromPb returns null for the same input.
        /// </summary>
        public static PropertyId FromPb(this PropertyIdPb id) => new PropertyId(id?.Id ?? "");
    }
}
