using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// What others see of a user at one moment: body, head, view and controller poses, the avatar
    /// scale, and whom the user follows.
    /// </summary>
    public class CoPresenceLive
    {
        public AvatarRootLive BodyRoot { get; set; }

        public AvatarTransformLive Head { get; set; }

        /// <summary>The camera the user looks through.</summary>
        public AvatarTransformLive View { get; set; }

        public AvatarControllerLive LeftCtrl { get; set; }

        public AvatarControllerLive RightCtrl { get; set; }

        public float Scale { get; set; } = 1f;

        /// <summary>The connection this user follows; null when following nobody.</summary>
        public string FollowingConnectionId { get; set; }

        /// <summary>The connection that sent this.</summary>
        public string FromConnectionId { get; set; }

        public CoPresence ToPb()
        {
            return new CoPresence
            {
                FromConnectionId = FromConnectionId ?? "",
                FollowingConnectionId = FollowingConnectionId ?? "",
                BodyRoot = BodyRoot?.ToPb(),
                Head = Head?.ToPb(),
                View = View?.ToPb(),
                LeftCtrl = LeftCtrl?.ToPb(),
                RightCtrl = RightCtrl?.ToPb(),
                Scale = Scale,
            };
        }

        public static CoPresenceLive FromPb(CoPresence pb)
        {
            if (pb == null)
                return null;
            return new CoPresenceLive
            {
                FromConnectionId = LiveIds.FromPbText(pb.FromConnectionId),
                FollowingConnectionId = LiveIds.FromPbText(pb.FollowingConnectionId),
                BodyRoot = AvatarRootLive.FromPb(pb.BodyRoot),
                Head = AvatarTransformLive.FromPb(pb.Head),
                View = AvatarTransformLive.FromPb(pb.View),
                LeftCtrl = AvatarControllerLive.FromPb(pb.LeftCtrl),
                RightCtrl = AvatarControllerLive.FromPb(pb.RightCtrl),
                Scale = pb.Scale,
            };
        }
    }
}
