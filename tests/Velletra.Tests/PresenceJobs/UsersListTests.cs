using System.Linq;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Job 20: the users list shows who is in the space; a user's context menu (right click on
    /// their tile) has Follow User, which brings the camera to that user's view within a second or
    /// two, the others see it, and the dialog's Stop ends it; All Follow Me asks the others to follow.
    /// </summary>
    [Collection("UnityEngine")]
    public class UsersListTests
    {
        [Fact]
        public void FollowAUserStopAndAskAllToFollow()
        {
            using var program = Presence.Join();
            using var bob = new Presence(program);
            var view = new Vector3(6, 1.5f, -4);
            var pose = new CoPresenceLive
            {
                BodyRoot = new AvatarRootLive(new AvatarTransformLive(new Float3(6, 0, -4), new Float3(0, 0, 0)), new AvatarMovementState { State = "None" }),
                View = new AvatarTransformLive(new Float3(view.x, view.y, view.z), new Float3(0, 0, 0)),
            };
            bob.Do(() => bob.Conn.LocalCommUser.Value.UpdateLocalUserCopresence(pose));
            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen);
            Assert.True(Presence.RightClick("Bob"));
            // The menu opens at the pointer once it is placed there.
            Assert.True(program.RunUntil(() => ScreenReader.Click("Follow User"), 5), program.Screen);
            var bobId = bob.Conn.LocalCommUser.Value.ConnectionId;
            Assert.True(program.RunUntil(() => bob.Program.LatestCoPresence.Value?.FollowingConnectionId == bobId));
            var camera = Singletons.DeviceInitManager().Device.Spectator.CameraManager;
            Assert.True(program.RunUntil(() => Float3.Distance(camera.Current.EyePosition, new Float3(view.x, view.y, view.z)) < 0.2f, 3), camera.Current.EyePosition.ToString());

            Assert.True(program.RunUntilShown("[button Stop]"), program.Screen);
            Assert.True(ScreenReader.Click("Stop"));
            Assert.True(program.RunUntil(() => string.IsNullOrEmpty(bob.Program.LatestCoPresence.Value?.FollowingConnectionId)));

            Assert.True(ScreenReader.Click("All Follow Me"));
            Assert.True(program.RunUntilShown("[button Yes]"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            var me = bob.Program.ConnectionId;
            Assert.True(program.RunUntil(() => bob.Received.Any(t => t.Ev.RequestFollowUser?.V1.ConnectionId == me)));
            program.Quit();
        }
    }
}
