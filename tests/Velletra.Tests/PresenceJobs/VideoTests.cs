using System.Linq;
using UnityEngine;
using Velletra.Example;
using Velletra.SystemProxyStandIn;
using Velletra.Tests.Start;
using Velletra.UI;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Video: Bob picks his camera in his voice and video settings (on his own client, the
    /// same system proxy); here the others see it on, and his tile in the users list opens the video
    /// conference panel on him, which shows his camera's pictures frame after frame.
    /// </summary>
    [Collection("UnityEngine")]
    public class VideoTests
    {
        [Fact]
        public void AnotherUsersCameraPlaysInTheVideoConference()
        {
            using var devices = new Devices();
            using var program = Presence.Join();
            using var bob = new SecondClient(program);
            bob.Do("click Settings");
            bob.Do("click Stand-in Camera");
            bob.Do("click Close");
            SessionUserWrapper Bob() => Singletons.SessionController().UsersController.AllUsers.FirstOrDefault(u => !u.IsLocalUser);
            Assert.True(program.RunUntil(() => Bob()?.User.ActiveVideoSource.Value?.Name == "Camera" && devices.Host.Sessions.Count(s => Equals(s.VideoInput, HostDevices.Camera)) == 1), program.Screen);

            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen);
            Assert.True(ScreenReader.Click("Bob"));
            // The panel names the user shown and lists everyone's tiles.
            Assert.True(program.RunUntil(() => Panel(program).Contains("Bob\n") && Panel(program).Contains("[button Bob]") && Panel(program).Contains("[button Alice]")), program.Screen);
            Texture2D Shown() => Object.FindObjectOfType<Velletra.UI.Content.VideoConferenceStreaming>()?.GetComponentInChildren<VelletraAvatarPhoto>().textures["StreamImage"].Value as Texture2D;
            Assert.True(program.RunUntil(() => Shown() != null && Shown() == Bob().VideoTextureProvider.VideoTexture.Value?.Texture), $"{Shown()} {Bob().VideoTextureProvider.VideoTexture.Value?.Texture}");
            var picture = Shown().GetPixels32();
            Assert.True(program.RunUntil(() => !Shown().GetPixels32().SequenceEqual(picture)));
            bob.Quit();
            program.Quit();
        }

        private static string Panel(RunningProgram program) =>
            program.Screen.Contains("Video Conference") ? program.Screen.Substring(program.Screen.IndexOf("Video Conference")) : "";
    }
}
