using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A pose of part of an avatar: position and Euler rotation (degrees), in room space.
    /// </summary>
    public class AvatarTransformLive
    {
        public AvatarTransformLive(Float3 position, Float3 rotation)
        {
            Position = position;
            Rotation = rotation;
        }

        public Float3 Position { get; set; }

        public Float3 Rotation { get; set; }

        public AvatarTransformPb ToPb() => new AvatarTransformPb { Position = Position.ToPb(), Rotation = Rotation.ToPb() };

        public static AvatarTransformLive FromPb(AvatarTransformPb pb) => pb == null ? null : new AvatarTransformLive(pb.Position.FromPb(), pb.Rotation.FromPb());
    }
}
