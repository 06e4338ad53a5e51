using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Velletra.Example;
using Velletra.SystemProxy;
using Velletra.SystemProxyStandIn;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>The profile: names and picture saved, the picture chosen and removed, logout.</summary>
    [Collection("UnityEngine")]
    public class ProfileTests
    {
        [Fact]
        public void EditsTheProfileAndLogsOut()
        {
            using var program = new RunningProgram();
            program.LogIn();
            // LogIn leaves a window with a Close button open, and it must be closed before Profile
            // can be clicked; the test fails if no Close button is found.
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[button Profile Data]"), program.Screen);
            ScreenReader.Click("Profile Data");
            Assert.True(program.RunUntilShown("[input Screen Name] Alice"), program.Screen);
            ScreenReader.Type("Screen name", "Ali\n");
            ScreenReader.Click("Save");
            Assert.True(program.RunUntil(() => program.Data.User("u-alice").screenName == "Ali"), program.Screen);
            ScreenReader.Click("Logout");
            Assert.True(program.RunUntilShown("Are you sure you want to logout?"), program.Screen);
            ScreenReader.Click("Yes");
            // The Sign In button appearing shows the session has ended and the login screen is
            // back.
            Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
            program.Quit();
        }

        [Fact]
        public void ChoosesAProfilePictureAndRemovesIt()
        {
            // The picture the system's file dialog (the system proxy stand-in) hands over.
            var picture = Path.Combine(Path.GetTempPath(), $"portrait-{Guid.NewGuid():N}.png");
            // This text is both the source of the file handed to the dialog and the exact value
            // the server must end up storing, which the equality check after saving compares.
            const string png = "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAAEUlEQVR4nGP4z8DwH4YZkDkAm34L9XKwuTwAAAAASUVORK5CYII=";
            File.WriteAllBytes(picture, Convert.FromBase64String(png));
            // The previous value is kept so the finally block can put the process-wide variable
            // back for other tests.
            var oldPort = Environment.GetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable);
            // Port 0 lets the operating system choose a free port; the file picker returns the one
            // temporary picture.
            using var proxy = new SystemProxyHost(0, new FilePicker(new[] { picture }, null));
            proxy.Start();
            // The variable is set before the program is created, so the program can find this
            // host's port.
            Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, proxy.Port.ToString());
            try
            {
                using var program = new RunningProgram();
                program.LogIn();
                Assert.True(ScreenReader.Click("Close"), program.Screen);
                ScreenReader.Click("Profile");
                Assert.True(program.RunUntilShown("[button Profile Data]"), program.Screen);
                ScreenReader.Click("Profile Data");
                Assert.True(program.RunUntilShown("[button Choose Picture]"), program.Screen);
                ScreenReader.Click("Choose Picture");
                // The chosen picture (3x2) shows in the profile before it is saved.
                // The profile's picture, as the open Profile menu shows it.
                UnityEngine.UI.RawImage Shown() => UnityEngine.Object.FindObjectOfType<Velletra.UI.Content.ProfileMenuBindings>().transform.Find("Photo/Picture").GetComponent<UnityEngine.UI.RawImage>();
                // Shown is evaluated again on every poll, because the bindings object exists only
                // while the Profile menu is open; a 3x2 texture means the local preview loaded
                // before anything was saved.
                Assert.True(program.RunUntil(() => Shown().texture is { width: 3, height: 2 }), program.Screen);
                ScreenReader.Click("Save");
                // Stored is null until the user has a picture URL, so the null-conditional keeps
                // the poll false until the upload is recorded under the temp file's name.
                Assert.True(program.RunUntil(() => Stored(program)?.name == Path.GetFileName(picture)), program.Screen);
                Assert.Equal(png, Stored(program).data);
                // Closed and opened again, the profile shows the saved picture, loaded from the server.
                ScreenReader.Click("Close");
                // Waiting for Choose Picture to leave the screen confirms the menu closed, so
                // reopening it must load the picture from the server.
                Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Choose Picture]")), program.Screen);
                ScreenReader.Click("Profile");
                Assert.True(program.RunUntilShown("[button Profile Data]"), program.Screen);
                ScreenReader.Click("Profile Data");
                Assert.True(program.RunUntilShown("[button Choose Picture]"), program.Screen);
                Assert.True(program.RunUntil(() => Shown().texture is { width: 3, height: 2 }), program.Screen);
                Assert.DoesNotContain("Failed to fetch image", program.Screen);
                ScreenReader.Click("Remove Picture");
                ScreenReader.Click("Save");
                // Removal is checked as the user's picture URL pointing at a stored file with this
                // placeholder name, not as a cleared URL.
                Assert.True(program.RunUntil(() => Stored(program)?.name == "profile_unset_image.png"), program.Screen);
                ScreenReader.Click("Close");
                Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Choose Picture]")), program.Screen);
                program.Quit();
            }
            finally
            {
                // Runs even when an assertion throws, so the variable is restored and the temp
                // picture deleted in every case.
                Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, oldPort);
                File.Delete(picture);
            }
        }

        /// <summary>The file the user's picture address points at on the server stand-in.</summary>
        private static Velletra.Server.StoredFile Stored(RunningProgram program)
        {
            var url = program.Data.User("u-alice").pictureUrl;
            return url == null ? null : program.Data.files.GetValueOrDefault(url.Split('/')[^2]);
        }
    }
}
