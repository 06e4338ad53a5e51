using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Job 21, ping: G in the room (DefaultMouseMode) pings the spot for everyone, and over an
    /// object (a board placed from the ribbon) highlights it for everyone; another user's ping
    /// swooshes here.
    /// </summary>
    [Collection("UnityEngine")]
    public class PingTests
    {
        [Fact]
        public void KeyGPingsAndHighlightsForOthersAndTheirPingSwooshesHere()
        {
            using var program = Presence.Join();
            using var bob = new Presence(program);
            Assert.True(ScreenReader.Click("Whiteboard"));
            Presence.ClickAt(new Vector2(Screen.width * 0.4f, Screen.height / 2f));
            Assert.True(program.RunUntil(() => Object.FindObjectOfType<DrawingSurfaceParameters>() != null), program.Screen);
            var board = Object.FindObjectOfType<DrawingSurfaceParameters>().GetComponent<Collider>();
            Assert.True(program.RunUntil(() => board.enabled));
            HostInput.SetMousePosition(Camera.main.WorldToScreenPoint(board.bounds.center));
            Player.Frame();
            HostInput.SetKey(KeyCode.G, true);
            Player.Frame();
            HostInput.SetKey(KeyCode.G, false);
            Assert.True(program.RunUntil(() => bob.Received.Any(t => t.Ev.EvCase == TransientEvent.EvOneofCase.UserPing)));
            Assert.True(program.RunUntil(() => bob.Received.Any(t => t.Ev.ToString().Contains("setPartHighlight"))), string.Join("\n", bob.Received.Select(t => t.Ev.EvCase)));

            bob.Do(() => bob.Conn.SendTransientEvent(new TransientEvent { UserPing = new EvUserCommPing { V1 = new EvUserCommPing.Types.V1 { Position = new Float3Pb { X = 1 }, Color = new Color4Pb { R = 1, A = 1 } } } }, false, false));
            Assert.True(program.RunUntil(() => GameObject.Find("Swoosh #1") != null));
            program.Quit();
        }
    }
}
