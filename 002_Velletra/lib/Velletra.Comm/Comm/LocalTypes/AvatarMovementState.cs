using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// The movement an avatar's body shows ("None", "Walk", "Fly", ...), which drives its animation.
    /// </summary>
    public class AvatarMovementState
    {
        public string State { get; set; } = "None";

        public AvatarMovementPb ToPb() => new AvatarMovementPb { State = State ?? "" };

        public static AvatarMovementState FromPb(AvatarMovementPb pb) => pb == null ? null : new AvatarMovementState { State = pb.State };
    }
}
