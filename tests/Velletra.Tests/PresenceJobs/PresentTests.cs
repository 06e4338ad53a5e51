using System.Linq;
using UnityEngine;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Example;
using Velletra.SystemProxyStandIn;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Presenting: a stream board placed from the ribbon, Present Here from its context
    /// menu and a source from the presentation panel present the window there for everyone; Request
    /// All To Stream asks the others to stream; another user's request, accepted, makes this user present.
    /// </summary>
    [Collection("UnityEngine")]
    public class PresentTests
    {
        [Fact]
        public void PresentOnAStreamBoardAndRequestAllToStream()
        {
            using var devices = new Devices();
            using var program = Presence.Join();
            using var bob = new Presence(program);
            Assert.True(ScreenReader.Click("Stream Board"));
            Presence.ClickAt(new Vector2(Screen.width * 0.4f, Screen.height / 2f));
            Assert.True(program.RunUntil(() => StreamDisplayComponent.AllStreamSurfaces.Count == 1), program.Screen);
            var board = StreamDisplayComponent.AllStreamSurfaces[0];
            Presence.ClickAt(Camera.main.WorldToScreenPoint(board.GetComponent<Renderer>().bounds.center), 1);
            Assert.True(program.RunUntilShown("[button Present Here]"), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Present Here"), 5), program.Screen);
            // No source is chosen yet: the presentation panel opens to pick one.
            Assert.True(program.RunUntilShown("[button Nothing]"), program.Screen);
            Assert.True(ScreenReader.Click("Stream Source"));
            // The list opens off screen and moves under the dropdown a frame later.
            Assert.True(program.RunUntil(() => Object.FindObjectsOfType<UnityEngine.UI.Toggle>().Any(t => t.name.EndsWith("Stand-in Window'") && t.transform.position.x < Screen.width)));
            Assert.True(ScreenReader.Click("Window: 'Stand-in Window'"));
            Assert.True(program.RunUntil(() => bob.Program.PresentationStreamActive.Value && board.BroadcastingUser.Value?.IsLocalUser == true
                && Equals(devices.Host.Sessions.Single().VideoInput, HostDevices.Window)), $"{bob.Program.PresentationStreamActive.Value} {board.BroadcastingUser.Value?.IsLocalUser} {devices.Host.Sessions.Single().VideoInput} {Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Value}");

            Assert.True(ScreenReader.Click("Request All To Stream"));
            Assert.True(program.RunUntilShown("[button Yes]"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            Assert.True(program.RunUntil(() => bob.Received.Any(t => t.Ev.RequestUserStream != null)));
            program.Quit();
        }

        [Fact]
        public void AcceptedStreamRequestStartsPresenting()
        {
            using var program = Presence.Join();
            using var bob = new Presence(program);
            var request = new EvRequestUserStream { V1 = new EvRequestUserStream.Types.V1 { RequestOption = EvRequestUserStream.Types.V1.Types.StreamRequestOption.VelletraApp } };
            bob.Do(() => bob.Conn.SendTransientEvent(new TransientEvent { RequestUserStream = request }, false, false));
            Assert.True(program.RunUntilShown("[button Start]"), program.Screen);
            Assert.True(ScreenReader.Click("Start"));
            Assert.True(program.RunUntil(() => bob.Program.PresentationStreamActive.Value), program.Screen);
            program.Quit();
        }
    }
}
