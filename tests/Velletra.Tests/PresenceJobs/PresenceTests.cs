using System.Linq;
using UnityEngine;
using Velletra.EngineConnector;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Each program streams its user's pose (CoPresenceSender) and shows the other users'
    /// avatars where they stand: while Bob walks (W held) on his own client, his avatar here follows
    /// each pose of his that arrives.
    /// </summary>
    [Collection("UnityEngine")]
    public class PresenceTests
    {
        [Fact]
        public void AnotherUsersAvatarMovesWhileHeWalks()
        {
            using var program = Presence.Join();
            using var bob = new SecondClient(program);
            AvatarDisplay avatar = null;
            Assert.True(program.RunUntil(() => (avatar = Object.FindObjectsOfType<AvatarDisplay>().FirstOrDefault(a => a.name == "Bob")) != null), program.Screen);
            Vector3 Pose() => avatar.User.User.LatestCoPresence.Value.BodyRoot.transform.Position.ToVec3();
            Assert.True(program.RunUntil(() => avatar.User.User.LatestCoPresence.Value?.BodyRoot != null));
            var start = avatar.transform.localPosition;

            bob.Do("key W down");
            // Between two frames here: whenever his latest pose is not where his avatar stands, the
            // next frame moves the avatar on.
            int moved = 0, stood = 0;
            var (shown, pose) = (start, Pose());
            Assert.True(program.RunUntil(() =>
            {
                var now = avatar.transform.localPosition;
                if (now != shown)
                    moved++;
                else if (pose != shown)
                    stood++;
                (shown, pose) = (now, Pose());
                return stood > 0 || moved >= 5 && Vector3.Distance(now, start) > 1;
            }, 60), $"{start} {shown} {pose}");
            Assert.True(stood == 0, $"his avatar stood still for a frame while his pose moved on ({moved} frames moved, at {shown}, his pose {pose})");
            bob.Do("key W up");
            bob.Quit();
            program.Quit();
        }
    }
}
