using Velletra.Base.Math;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>Job 20: the users list shows who is in the space; its context menu's Follow User makes the camera follow them, which the others see.</summary>
    [Collection("UnityEngine")]
    public class UsersListTests
    {
        [Fact]
        public void FollowUserFromTheUsersList()
        {
            using var program = Presence.Join();
            using var bob = new Presence(program);
            var pose = new CoPresenceLive { BodyRoot = new AvatarRootLive(new AvatarTransformLive(new Float3(2, 0, 3), new Float3(0, 0, 0)), new AvatarMovementState { State = "None" }) };
            bob.Do(() => bob.Conn.LocalCommUser.Value.UpdateLocalUserCopresence(pose));
            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen + string.Join("\n", program.Exceptions));
            Assert.True(ScreenReader.Click("Bob"));
            Assert.True(program.RunUntilShown("[button Follow User]"), program.Screen);
            Assert.True(ScreenReader.Click("Follow User"));
            var bobId = bob.Conn.LocalCommUser.Value.ConnectionId;
            Assert.True(program.RunUntil(() => bob.Program.LatestCoPresence.Value?.FollowingConnectionId == bobId));
            program.Quit();
        }
    }
}
