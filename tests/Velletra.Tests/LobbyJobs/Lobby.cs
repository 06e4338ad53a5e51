using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>What the lobby job tests share: choosing in a dropdown, the order of tiles on the screen.</summary>
    public static class Lobby
    {
        /// <summary>Opens the dropdown showing <paramref name="shown"/> and clicks the option until the list closes (it opens off screen and is placed a frame later).</summary>
        public static void Choose(RunningProgram program, string shown, string option)
        {
            Assert.True(ScreenReader.Click(shown), program.Screen);
            Assert.True(program.RunUntilShown($"] {option}"), program.Screen);
            Assert.True(program.RunUntil(() => !ScreenReader.Click(option) || !program.Screen.Contains($"] {option}")), program.Screen);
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
