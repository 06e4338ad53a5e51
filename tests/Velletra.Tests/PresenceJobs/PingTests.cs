using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>Job 21, ping a spot: G in the room (DefaultMouseMode) pings for everyone; another user's ping swooshes here.</summary>
    [Collection("UnityEngine")]
    public class PingTests
    {
        [Fact]
        public void KeyGPingsOthersAndTheirPingSwooshesHere()
        {
            using var program = Presence.Join();
            using var bob = new Presence(program);
            HostInput.SetMousePosition(new Vector2(960, 400));
            Player.Frame();
            HostInput.SetKey(KeyCode.G, true);
            Player.Frame();
            HostInput.SetKey(KeyCode.G, false);
            Assert.True(program.RunUntil(() => bob.Received.Any(t => t.Ev.EvCase == TransientEvent.EvOneofCase.UserPing)));

            bob.Do(() => bob.Conn.SendTransientEvent(new TransientEvent { UserPing = new EvUserCommPing { V1 = new EvUserCommPing.Types.V1 { Position = new Float3Pb { X = 1 }, Color = new Color4Pb { R = 1, A = 1 } } } }, false, false));
            Assert.True(program.RunUntil(() => GameObject.Find("Swoosh #1") != null));
            program.Quit();
        }
    }
}
