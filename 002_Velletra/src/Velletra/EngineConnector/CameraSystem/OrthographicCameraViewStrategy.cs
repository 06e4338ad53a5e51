namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Switches to an orthographic view from the given direction, keeping the focus point.</summary>
    public class OrthographicCameraViewStrategy : ACameraMovementStrategy
    {
        public float InclineRadians;
        public float AzimuthRadians;

        /// <summary>How far back the orthographic eye sits, so the room stays in front of it.</summary>
        public float EyeDistance = 100f;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.CamType = CameraType.Orthographic;
            targetData.InclineRadians = System.Math.Clamp(InclineRadians, -CameraData.MaxInclineRadians, CameraData.MaxInclineRadians);
            targetData.AzimuthRadians = AzimuthRadians;
            targetData.Offset = Velletra.Base.Math.Float3.Origin;
            targetData.Distance = EyeDistance;
            return MovementStrategyState.RequestEnd;
        }
    }
}
