namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Spatial: moves the user a distance along a pose's forward (over the ground when flat), once.</summary>
    public class FixedJump : ACameraMovementStrategyDirect
    {
        public float Distance = 1f;
        public bool Flat = true;
        public SpatialCameraForwardSource src = SpatialCameraForwardSource.Head;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            var dir = CameraTools.ForwardOf(targetData, src, Flat);
            targetData.SetCameraPosition(targetData.EyePosition + dir * Distance, targetData.Distance);
            return MovementStrategyState.RequestEnd;
        }
    }
}
