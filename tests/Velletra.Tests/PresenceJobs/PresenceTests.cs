using System.Linq;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>Job 14: the program streams its user's pose (CoPresenceSender) and shows another user's avatar where that user stands.</summary>
    [Collection("UnityEngine")]
    public class PresenceTests
    {
        [Fact]
        public void OwnPoseReachesOthersAndTheirAvatarStandsWhereTheyAre()
        {
            using var program = Presence.Join();
            using var bob = new Presence(program);
            Assert.True(program.RunUntil(() => bob.Program?.LatestCoPresence.Value?.BodyRoot != null));

            var pose = new CoPresenceLive { BodyRoot = new AvatarRootLive(new AvatarTransformLive(new Float3(2, 0, 3), new Float3(0, 90, 0)), new AvatarMovementState { State = "None" }) };
            bob.Do(() => bob.Conn.LocalCommUser.Value.UpdateLocalUserCopresence(pose));
            Assert.True(program.RunUntil(() => Object.FindObjectsOfType<AvatarDisplay>().Any(a => a.name == "Bob" && a.transform.position == new Vector3(2, 0, 3))));
            program.Quit();
        }
    }
}
