namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Switches to the free perspective camera, keeping the eye where it is.</summary>
    public class PerspectiveCameraViewStrategy : ACameraMovementStrategy
    {
        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            var eye = targetData.EyePosition;
            targetData.CamType = CameraType.Perspective;
            targetData.Offset = Velletra.Base.Math.Float3.Origin;
            targetData.SetCameraPosition(eye, CameraData.Default.Distance);
            return MovementStrategyState.RequestEnd;
        }
    }
}
