using System;
using System.Collections.Concurrent;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Server;
using Velletra.Tests.Start;
using Velletra.UI.Content;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>
    /// The lobby's jobs (server choice, logins, links, version gate, finding, creating, managing,
    /// inviting to, leaving and rejoining spaces, profile and avatar) driven through the screens
    /// the running program shows, checked on the screen and on the server stand-in.
    /// </summary>
    [Collection("UnityEngine")]
    public class LobbyJobTests
    {
        [Fact]
        public void SearchAndFilterNarrowTheSpaceTiles()
        {
            using var program = new RunningProgram();
            program.LogIn();
            ScreenReader.Click("Close");
            ScreenReader.Type("Search", "work");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Demo Space]")), program.Screen);
            Assert.Contains("[button Workshop]", program.Screen);
            ScreenReader.Click("Active");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Workshop]")), program.Screen);
            Assert.Contains("There are currently no active spaces.", program.Screen);
            program.Quit();
        }

        [Fact]
        public void ChoosesTheAvatarColourAndSavesItToTheProfile()
        {
            using var program = new RunningProgram();
            program.LogIn();
            ScreenReader.Click("Close");
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[button Velletra Avatar]"), program.Screen);
            ScreenReader.Click("Velletra Avatar");
            // The colour picker's hex entry, as its input field hands it on.
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectOfType<DialogColorPicker>() != null), program.Screen);
            UnityEngine.Object.FindObjectOfType<DialogColorPicker>().changeableStrings["HexValue"].Value = "FF0000";
            ScreenReader.Click("Save");
            Assert.True(program.RunUntil(() => RestUserProfile.AvatarFromText(program.Data.User("u-alice").avatarData)?.PrimaryColor?.R == 1f), program.Data.User("u-alice").avatarData);
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Velletra Avatar]")), program.Screen);
            program.Quit();
        }

        /// <summary>The addresses handed to the system browser (the stand-in logs each).</summary>
        private static ConcurrentQueue<string> Browser()
        {
            var opened = new ConcurrentQueue<string>();
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (message.StartsWith("Application.OpenURL: "))
                    opened.Enqueue(message.Substring("Application.OpenURL: ".Length));
            };
            return opened;
        }
    }
}
