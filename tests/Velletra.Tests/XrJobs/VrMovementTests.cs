using UnityEngine;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>Jobs 44 and 45 on the headset: the spatial launcher's movement menu and the controllers move the rig.</summary>
    [Collection("UnityEngine")]
    public class VrMovementTests
    {
        private static bool Shown(RunningProgram program, string text) => program.RunUntil(() => ScreenReader.ReadSpatial().Contains(text));

        /// <summary>Movement menu: Fly Head is chosen with the controller; Return To Start brings the rig back to the origin.</summary>
        [Fact]
        public void MovementMenuSetsTheModeAndReturnsToStart()
        {
            using var program = Headset.Start();
            program.LogIn();
            program.JoinSpace();
            Assert.True(Shown(program, "[button Movement]"), ScreenReader.ReadSpatial());
            Assert.True(ScreenReader.Point("Movement"));
            Assert.True(Shown(program, "[button Fly Head]"), ScreenReader.ReadSpatial());
            Assert.True(ScreenReader.Point("Fly Head"));
            Assert.True(program.RunUntil(() => UserSettings.Instance.VrMovementState.Value == VrMoveState.FlyHead), ScreenReader.ReadSpatial());

            // Where the user has walked to (stick and teleport movement are not driven here yet).
            var rig = Singletons.CameraRigTransform();
            rig.position = new Vector3(3, 0, 3);
            Assert.True(ScreenReader.Point("Return To Start"));
            Assert.True(program.RunUntil(() => new Vector2(rig.position.x, rig.position.z).magnitude < 0.01f), rig.position.ToString());
            program.Quit();
        }
    }
}
