/*
 * Holds where an avatar's body is and how it moves, and converts both to and from AvatarRootPb.
 * Each part is converted by its own type, and ToPb leaves a null part unset in the message.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Where an avatar's body stands and how it moves.
    /// </summary>
    public class AvatarRootLive
    {
        public AvatarTransformLive transform;
        public AvatarMovementState animationState;

        public AvatarRootLive()
        {
        }

        public AvatarRootLive(AvatarTransformLive transform, AvatarMovementState animationState)
        {
            this.transform = transform;
            this.animationState = animationState;
        }

        public AvatarRootPb ToPb() => new AvatarRootPb { Transform = transform?.ToPb(), AnimationState = animationState?.ToPb() };

        public static AvatarRootLive FromPb(AvatarRootPb pb)
        {
            // A null message gives null; otherwise each part is handed to its own type's FromPb.
            return pb == null ? null : new AvatarRootLive(AvatarTransformLive.FromPb(pb.Transform), AvatarMovementState.FromPb(pb.AnimationState));
        }
    }
}
