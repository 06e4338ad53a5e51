using System.Linq;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Job 15, voice: the users list's mute widgets. The own row's Mute mutes this user for everyone;
    /// another user's Mute asks (after a confirmation) that user to mute.
    /// </summary>
    [Collection("UnityEngine")]
    public class VoiceTests
    {
        [Fact]
        public void MuteSelfAndMuteAnotherUserFromTheUsersList()
        {
            using var program = Presence.Join();
            using var bob = new Presence(program);
            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen);
            // Each row's mute widget, as its Mute button calls it.
            Mute("u-alice");
            Assert.True(program.RunUntil(() => bob.Program.Muted.Value), program.Screen);

            Mute("u-bob");
            Assert.True(program.RunUntilShown("[button Yes]"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            var bobId = bob.Conn.LocalCommUser.Value.ConnectionId;
            Assert.True(program.RunUntil(() => bob.Received.Any(t => t.Ev.UserMuteRequest?.V1.ConnectionId == bobId && t.Ev.UserMuteRequest.V1.Muted)));
            program.Quit();
        }

        private static void Mute(string userId) =>
            UnityEngine.Object.FindObjectsOfType<Velletra.UI.Widgets.MuteUserWidget>().First(w => w.User?.Value?.User.User.Id == userId)
                .ToggleMic(new VelletraPointerEvent(Singletons.DesktopUIPointerContext(), null));
    }
}
