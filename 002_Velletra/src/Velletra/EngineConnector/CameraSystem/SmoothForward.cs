namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Spatial: keeps moving the user along a pose's forward at a speed (units per second) until removed.</summary>
    public class SmoothForward : ACameraMovementStrategyDirect
    {
        public float Speed = 1f;
        public bool Flat = true;
        public SpatialCameraForwardSource src = SpatialCameraForwardSource.Head;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            var dir = CameraTools.ForwardOf(targetData, src, Flat);
            targetData.SetCameraPosition(targetData.EyePosition + dir * (Speed * timestep), targetData.Distance);
            return MovementStrategyState.Running;
        }
    }
}
