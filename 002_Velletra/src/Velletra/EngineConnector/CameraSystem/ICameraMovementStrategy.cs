namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// One way of moving a camera, run once per frame by a camera data manager until it asks to end.
    /// </summary>
    public interface ICameraMovementStrategy
    {
        MovementStrategyState Execute(CameraData targetData, float timestep);
    }
}
