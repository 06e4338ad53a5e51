using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A hand controller of an avatar: its pose, and where its beam points (null when it points nowhere).
    /// </summary>
    public class AvatarControllerLive
    {
        public AvatarTransformLive transform;
        public Float3? beamTarget;

        public AvatarControllerLive(AvatarTransformLive transform, Float3? beamTarget)
        {
            this.transform = transform;
            this.beamTarget = beamTarget;
        }

        public AvatarControllerPb ToPb() => new AvatarControllerPb { Transform = transform?.ToPb(), BeamTarget = beamTarget?.ToPb() };

        public static AvatarControllerLive FromPb(AvatarControllerPb pb)
        {
            return pb == null ? null : new AvatarControllerLive(AvatarTransformLive.FromPb(pb.Transform), pb.BeamTarget == null ? (Float3?)null : pb.BeamTarget.FromPb());
        }
    }
}
