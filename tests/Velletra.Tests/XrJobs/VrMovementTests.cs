using UnityEngine;
using UnityEngine.XR;
using UnityHost;
using Velletra.EngineConnector;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>On the headset: the launcher's movement modes and the right controller's stick move the rig.</summary>
    [Collection("UnityEngine")]
    public class VrMovementTests
    {
        [Fact]
        public void SticksWalkTurnFlyAndTeleportAndReturnToStartBringsTheRigHome()
        {
            using var program = Headset.Start();
            Assert.True(Headset.Point(program, "Demo Space"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Movement"), ScreenReader.ReadSpatial());
            var rig = Singletons.CameraRigTransform();

            // Walk Head: the stick pushed forward walks the way the head looks (+z).
            Assert.True(Headset.Point(program, "Walk Head"), ScreenReader.ReadSpatial());
            Stick(program, new Vector2(0, 1), () => rig.position.z > 0.5f);
            Assert.True(Mathf.Abs(rig.position.x) < 0.01f && Mathf.Abs(rig.position.y) < 0.01f, rig.position.ToString());

            // Snap turn: the stick pushed right turns the rig by 45 degrees, once.
            Stick(program, new Vector2(1, 0), () => Mathf.Abs(Mathf.DeltaAngle(rig.eulerAngles.y, 45)) < 0.5f);
            for (var frame = 0; frame < 30; frame++)
                Player.Frame();
            Assert.True(Mathf.Abs(Mathf.DeltaAngle(rig.eulerAngles.y, 45)) < 0.5f, rig.eulerAngles.ToString());

            // Fly Head: looking up, the stick flies the rig up along the gaze.
            Assert.True(Headset.Point(program, "Fly Head"), ScreenReader.ReadSpatial());
            HostXr.Head.Rotation = Quaternion.Euler(-45, 0, 0);
            Stick(program, new Vector2(0, 1), () => rig.position.y > 0.5f);
            HostXr.Head.Rotation = Quaternion.identity;

            // Teleport: the right controller aims down at the floor; releasing the stick lands there.
            Assert.True(Headset.Point(program, "Teleport"), ScreenReader.ReadSpatial());
            var before = rig.position;
            HostXr.RightHand.Position = new Vector3(0, 1, 0);
            HostXr.RightHand.Rotation = Quaternion.Euler(60, 0, 0);
            Stick(program, new Vector2(0, 1), () => Singletons.RightControllerContext().Get<TeleportHandler>().GetHitValid());
            Assert.True(program.RunUntil(() => rig.position.y < 0.05f && (rig.position - before).magnitude > 0.5f), rig.position.ToString());

            Assert.True(Headset.Point(program, "Return To Start"), ScreenReader.ReadSpatial());
            Assert.True(program.RunUntil(() => new Vector2(rig.position.x, rig.position.z).magnitude < 0.01f), rig.position.ToString());
            program.Quit();
        }

        /// <summary>Holds the right stick until the condition holds, then lets it go.</summary>
        private static void Stick(RunningProgram program, Vector2 axis, System.Func<bool> until)
        {
            HostXr.RightHand.Set(CommonUsages.primary2DAxis, axis);
            var reached = program.RunUntil(until, 10);
            HostXr.RightHand.Set(CommonUsages.primary2DAxis, Vector2.zero);
            Player.Frame();
            Assert.True(reached, Singletons.CameraRigTransform().position + " " + Singletons.CameraRigTransform().eulerAngles);
        }
    }
}
