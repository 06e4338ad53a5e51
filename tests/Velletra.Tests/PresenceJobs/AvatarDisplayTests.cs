using System.Linq;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// The avatars in the space: a user whose profile holds no avatar data joins with the default
    /// hands and no body; with followers shown, a user who follows Bob stands behind him at half his
    /// scale, while his own latest pose keeps what his client sent (whom he follows, no body, his own
    /// scale).
    /// </summary>
    [Collection("UnityEngine")]
    public class AvatarDisplayTests
    {
        [Fact]
        public void AUserWithoutAvatarDataJoinsWithTheDefaultHands()
        {
            using var program = new RunningProgram();
            program.Data.User("u-alice").avatarData = "";
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            UnityEngine.Transform Root(string name) => Singletons.SessionController().UsersController.LocalUser.Value?.display?.transform.Find(name);
            Assert.True(program.RunUntil(() => Root("Hands Root")?.childCount > 0), program.Screen);
            Assert.Equal(0, Root("Body Root").childCount);
            program.Quit();
        }

        [Fact]
        public void FollowingBobKeepsThisUsersOwnPose()
        {
            using var program = Presence.Join();
            using var bob = new SecondClient(program);
            SessionUserWrapper Bob() => Singletons.SessionController().UsersController.AllUsers.FirstOrDefault(u => !u.IsLocalUser);
            var local = Singletons.SessionController().UsersController.LocalUser.Value;
            Assert.True(ScreenReader.Click("Settings"));
            Assert.True(program.RunUntilShown("[button Preferences]"), program.Screen);
            Assert.True(ScreenReader.Click("Preferences"));
            Assert.True(ScreenReader.Click("Show Followers"));
            Assert.True(program.RunUntilShown("[x] Show Followers"), program.Screen);
            Assert.True(ScreenReader.Click("Close"));
            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen);
            Assert.True(program.RunUntil(() => Bob()?.display != null && Bob().User.LatestCoPresence.Value?.BodyRoot != null), program.Screen);
            Assert.True(Presence.RightClick("Bob"));
            Assert.True(program.RunUntil(() => ScreenReader.Click("Follow User"), 5), program.Screen);
            Assert.True(program.RunUntil(() => local.User.LatestCoPresence.Value?.FollowingConnectionId == Bob().User.ConnectionId));
            // His avatar stands at half Bob's scale; the pose it is placed from is his own, untouched.
            Assert.True(program.RunUntil(() => local.display.transform.localScale.x == 0.5f * Bob().display.transform.localScale.x), $"{local.display.transform.localScale}");
            var pose = local.User.LatestCoPresence.Value;
            Assert.Null(pose.BodyRoot);
            Assert.Equal(1f, pose.Scale);
            bob.Quit();
            program.Quit();
        }
    }
}
