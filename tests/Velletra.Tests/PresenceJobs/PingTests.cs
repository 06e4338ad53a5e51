using UnityEngine;
using UnityHost;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Ping: G in the room (DefaultMouseMode) over an object (a board placed from the
    /// ribbon) highlights it for everyone: Bob's client draws the board highlighted; Bob's G on his
    /// own client pings his spot, which swooshes here.
    /// </summary>
    [Collection("UnityEngine")]
    public class PingTests
    {
        [Fact]
        public void KeyGHighlightsABoardForAnotherUserAndHisPingSwooshesHere()
        {
            using var program = Presence.Join();
            using var bob = new SecondClient(program);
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
            Assert.Contains("DrawingSurface", bob.Do("highlighted"));

            bob.Do("key G down");
            bob.Do("key G up");
            Assert.True(program.RunUntil(() => GameObject.Find("Swoosh #1") != null));
            bob.Quit();
            program.Quit();
        }
    }
}
