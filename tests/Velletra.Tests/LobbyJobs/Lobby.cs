using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>What the lobby job tests share: choosing in a dropdown, the order of tiles on the screen.</summary>
    public static class Lobby
    {
        /// <summary>Opens the dropdown showing <paramref name="shown"/> and clicks the option once the list is placed on the screen (it opens off screen and is placed a frame later).</summary>
        public static void Choose(RunningProgram program, string shown, string option)
        {
            Assert.True(ScreenReader.Click(shown), program.Screen);
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Toggle>().Any(t => t.GetComponentInChildren<TMP_Text>()?.text == option && OnScreen(t))), program.Screen);
            Assert.True(ScreenReader.Click(option));
            Assert.True(program.RunUntilShown($"[button {option}]"), program.Screen);
        }

        private static bool OnScreen(Component c)
        {
            var corners = new Vector3[4];
            ((RectTransform)c.transform).GetWorldCorners(corners);
            return corners[0].x >= 0 && corners[2].x <= Screen.width && corners[0].y >= 0 && corners[2].y <= Screen.height;
        }

        /// <summary>Whether the button <paramref name="first"/> shows above <paramref name="second"/>.</summary>
        public static bool Before(RunningProgram program, string first, string second)
        {
            var screen = program.Screen;
            var a = screen.IndexOf($"[button {first}]");
            return a >= 0 && a < screen.IndexOf($"[button {second}]");
        }
    }
}
