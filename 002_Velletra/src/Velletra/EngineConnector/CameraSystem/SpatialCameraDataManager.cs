using UnityEngine;
using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// The camera data manager of a spatial (VR) user: <see cref="CameraDataManager.Current"/> is
    /// the tracked eye; after the strategies ran, the camera rig is turned and moved so the eye
    /// ends up where they put it.
    /// </summary>
    public class SpatialCameraDataManager : CameraDataManager
    {
        /// <summary>Reads the eye, rig and controller poses into the camera data.</summary>
        public void UpdateCameraData(Transform eye, Transform rig, Transform leftController, Transform rightController)
        {
            if (eye == null)
                return;
            var data = Current;
            var eyePos = eye.position.ToFloat3();
            data.SetForward(eye.forward.ToFloat3());
            data.SetCameraPosition(eyePos, data.Distance);
            if (rig != null)
                data.BodyHeight = eye.position.y - rig.position.y;
            var head = eye.forward.ToFloat3();
            data.SourceForwards[SpatialCameraForwardSource.Head] = head;
            data.SourceForwards[SpatialCameraForwardSource.HeadForward] = head;
            data.SourceForwards[SpatialCameraForwardSource.EyePosition] = head;
            if (leftController != null)
            {
                data.SourceForwards[SpatialCameraForwardSource.LeftController] = leftController.forward.ToFloat3();
                data.SourceForwards[SpatialCameraForwardSource.LeftBeam] = leftController.forward.ToFloat3();
            }
            if (rightController != null)
            {
                data.SourceForwards[SpatialCameraForwardSource.RightController] = rightController.forward.ToFloat3();
                data.SourceForwards[SpatialCameraForwardSource.RightBeam] = rightController.forward.ToFloat3();
            }
        }

        /// <summary>Runs the strategies and moves the rig by the turn and the eye movement they made.</summary>
        public void UpdateCamera(float timestep, Transform eye, Transform rig)
        {
            var before = Current.Clone();
            UpdateCamera(timestep);
            if (eye == null || rig == null)
                return;
            float turn = Current.AzimuthRadians - before.AzimuthRadians;
            if (System.Math.Abs(turn) > 1e-6f)
                rig.RotateAround(eye.position, Vector3.up, Angle.RadiansToDegrees(turn));
            var move = Current.EyePosition - before.EyePosition;
            rig.position += move.ToVec3();
        }
    }
}
