using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>Job 45 on the headset: the spatial lobby, its login on the VR keyboard, and the launcher's menus.</summary>
    [Collection("UnityEngine")]
    public class SpatialMenuTests
    {
        /// <summary>Logged out from the headset's Profile, the user signs in again on the VR keyboard and joins from the spatial lobby.</summary>
        [Fact]
        public void UserLogsInOnTheVrKeyboardAndJoinsFromTheSpatialLobby()
        {
            using var program = Headset.Start();
            Assert.True(Headset.Point(program, "Profile"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Logout"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Yes"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Shown(program, "[input Email]"), ScreenReader.ReadSpatial());

            Assert.True(Headset.PointField("Email"));
            Assert.True(Headset.Shown(program, "[button Enter]"), ScreenReader.ReadSpatial());
            Assert.True(Headset.TypeOnKeyboard(RunningProgram.Email));
            Assert.True(Headset.PointField("Password"));
            Assert.True(Headset.Shown(program, "[button Enter]"), ScreenReader.ReadSpatial());
            Assert.True(Headset.TypeOnKeyboard(RunningProgram.Password));
            Assert.Contains("[input Email] " + RunningProgram.Email, ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Sign In"), ScreenReader.ReadSpatial());

            Assert.True(Headset.Point(program, "Demo Space"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Shown(program, "[button Movement]"), ScreenReader.ReadSpatial());
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            program.Quit();
        }
    }
}
