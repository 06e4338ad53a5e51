using System.Linq;
using Velletra.Base.Math;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// The users list shows who is in the space; a user's context menu (right click on
    /// their tile) has Follow User, which brings the camera to that user's view (Bob's, on his own
    /// client) within a second or two while this user's pose tells the others whom it follows, and
    /// the dialog's Stop ends it; All Follow Me has Bob's client follow this user.
    /// </summary>
    [Collection("UnityEngine")]
    public class UsersListTests
    {
        [Fact]
        public void FollowAUserStopAndAskAllToFollow()
        {
            using var program = Presence.Join();
            using var bob = new SecondClient(program);
            SessionUserWrapper Bob() => Singletons.SessionController().UsersController.AllUsers.FirstOrDefault(u => !u.IsLocalUser);
            var me = Singletons.SessionController().UsersController.LocalUser.Value.User;
            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen);
            Assert.True(program.RunUntil(() => Bob()?.User.LatestCoPresence.Value?.View != null), program.Screen);
            Assert.True(Presence.RightClick("Bob"));
            // The menu opens at the pointer once it is placed there.
            Assert.True(program.RunUntil(() => ScreenReader.Click("Follow User"), 5), program.Screen);
            Assert.True(program.RunUntil(() => me.LatestCoPresence.Value?.FollowingConnectionId == Bob().User.ConnectionId));
            var camera = Singletons.DeviceInitManager().Device.Spectator.CameraManager;
            var view = Bob().User.LatestCoPresence.Value.View.Position;
            Assert.True(program.RunUntil(() => Float3.Distance(camera.Current.EyePosition, view) < 0.2f, 3), $"{camera.Current.EyePosition} {view}");

            Assert.True(program.RunUntilShown("[button Stop]"), program.Screen);
            Assert.True(ScreenReader.Click("Stop"));
            Assert.True(program.RunUntil(() => string.IsNullOrEmpty(me.LatestCoPresence.Value?.FollowingConnectionId)));

            Assert.True(ScreenReader.Click("All Follow Me"));
            Assert.True(program.RunUntilShown("[button Yes]"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            Assert.True(program.RunUntil(() => Bob().User.LatestCoPresence.Value?.FollowingConnectionId == me.ConnectionId), program.Screen);
            bob.Quit();
            program.Quit();
        }
    }
}
