using System.Linq;
using Velletra.Example;
using Velletra.SystemProxyStandIn;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Job 16, video: picking the camera in the voice and video settings turns it on (the others see
    /// it, its frames become this user's video); a user's tile in the users list opens the video
    /// conference panel on that user.
    /// </summary>
    [Collection("UnityEngine")]
    public class VideoTests
    {
        [Fact]
        public void CameraOnAndTheOtherUsersTileInTheVideoConference()
        {
            using var devices = new Devices();
            using var program = Presence.Join();
            using var bob = new Presence(program);
            Assert.True(ScreenReader.Click("Settings"));
            Assert.True(program.RunUntilShown("[button Stand-in Camera]"), program.Screen);
            Assert.True(ScreenReader.Click("Stand-in Camera"));
            Assert.True(program.RunUntil(() => bob.Program.ActiveVideoSource.Value?.Name == "Camera" && Equals(devices.Host.Sessions.Single().VideoInput, HostDevices.Camera)), program.Screen);
            var me = Singletons.SessionController().UsersController.LocalUser.Value;
            Assert.True(program.RunUntil(() => me.VideoTextureProvider.VideoTexture.Value?.Texture != null), program.Screen);
            Assert.True(ScreenReader.Click("Close"));

            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen);
            Assert.True(ScreenReader.Click("Bob"));
            // The panel names the user shown and lists everyone's tiles.
            Assert.True(program.RunUntil(() => Panel(program).Contains("Bob\n") && Panel(program).Contains("[button Bob]") && Panel(program).Contains("[button Alice]")), program.Screen + string.Join("\n", program.Exceptions));
            program.Quit();
        }

        private static string Panel(Start.RunningProgram program) =>
            program.Screen.Contains("Video Conference") ? program.Screen.Substring(program.Screen.IndexOf("Video Conference")) : "";
    }
}
