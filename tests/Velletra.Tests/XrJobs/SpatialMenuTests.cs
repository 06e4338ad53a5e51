/*
 * Drives the headset mode, where the spatial menus are operated by pointing at named items and
 * text is entered on the VR keyboard. One test logs out from the spatial Profile, signs in again
 * on the keyboard and joins a space from the spatial lobby. The other opens the launcher's Tools
 * menu, checks that the chosen tool reaches every VR mode controller with its options, and posts a
 * chat message typed on the keyboard. Failures report the spatial screen text or recent journal
 * entries.
 */
using System.Linq;
using UnityEngine;
using Velletra.Example;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>On the headset: the spatial lobby, its login on the VR keyboard, and the launcher's menus.</summary>
    [Collection("UnityEngine")]
    public class SpatialMenuTests
    {
        /// <summary>Logged out from the headset's Profile, the user signs in again on the VR keyboard and joins from the spatial lobby.</summary>
        [Fact]
        public void UserLogsInOnTheVrKeyboardAndJoinsFromTheSpatialLobby()
        {
            // Headset.Start begins with a user already signed in, which is why this test logs out
            // first.
            using var program = Headset.Start();
            Assert.True(Headset.Point(program, "Profile"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Logout"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Yes"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Shown(program, "[input Email]"), ScreenReader.ReadSpatial());

            // For each field, the field is pointed at and the keyboard's Enter button must show
            // before typing.
            Assert.True(Headset.PointField("Email"));
            Assert.True(Headset.Shown(program, "[button Enter]"), ScreenReader.ReadSpatial());
            Assert.True(Headset.TypeOnKeyboard(RunningProgram.Email));
            Assert.True(Headset.PointField("Password"));
            Assert.True(Headset.Shown(program, "[button Enter]"), ScreenReader.ReadSpatial());
            Assert.True(Headset.TypeOnKeyboard(RunningProgram.Password));
            // The email field must hold the typed address before Sign In is pointed at.
            Assert.Contains("[input Email] " + RunningProgram.Email, ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Sign In"), ScreenReader.ReadSpatial());

            Assert.True(Headset.Point(program, "Demo Space"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Shown(program, "[button Movement]"), ScreenReader.ReadSpatial());
            // Exit Space on the regular screen confirms the space was actually joined, not only
            // that the spatial menu changed.
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            program.Quit();
        }

        /// <summary>
        /// In the space: the launcher's Tools menu gives both hands the tool with its options (Draw, a
        /// colour; Measure); Social, Chat posts a message typed on the VR keyboard.
        /// </summary>
        [Fact]
        public void LauncherToolsSetBothHandsToolAndChatPostsFromTheKeyboard()
        {
            using var program = Headset.Start();
            Assert.True(Headset.Point(program, "Demo Space"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Tools"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Tools Menu"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Draw"), ScreenReader.ReadSpatial());
            // Every VR mode controller must switch to the draw mode, so both hands get the tool.
            Assert.True(program.RunUntil(() => Velletra.EngineConnector.HelperFunctions.VrModeControllers().All(m => m.ExplicitMode.Value is DrawMode)));
            Assert.True(Headset.Point(program, "Red"), ScreenReader.ReadSpatial());
            var pen = Singletons.RightControllerContext().Get<DisplaySpaceDataContainer>().Get<PenStateData>();
            // The colour is checked loosely, red channel above 0.5 and green below 0.5, and is
            // read from the right controller's pen state.
            Assert.True(pen.Draw2D.MarkerColor.Value.r > 0.5f && pen.Draw2D.MarkerColor.Value.g < 0.5f, pen.Draw2D.MarkerColor.Value.ToString());
            Assert.True(Headset.Point(program, "Back"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Measure"), ScreenReader.ReadSpatial());
            Assert.True(program.RunUntil(() => Velletra.EngineConnector.HelperFunctions.VrModeControllers().All(m => m.ExplicitMode.Value is MeasuringMode)));
            // The World Axes button is an option the Measure tool shows.
            Assert.True(Headset.Shown(program, "[button World Axes]"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Back"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Close"), ScreenReader.ReadSpatial());

            Assert.True(Headset.Point(program, "Social"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Chat"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Shown(program, "[input Chat Input]"), ScreenReader.ReadSpatial());
            Assert.True(Headset.PointField("Message"));
            Assert.True(Headset.TypeOnKeyboard("hello vr"));
            Assert.True(Headset.Point(program, "Send"), ScreenReader.ReadSpatial());
            // The message must reach the presence journal; only the last five entries go into the
            // failure message.
            Assert.True(program.RunUntil(() => Presence.Journal(program).Any(op => op.Contains("hello vr"))), string.Join("\n", Presence.Journal(program).TakeLast(5)));
            program.Quit();
        }
    }
}
