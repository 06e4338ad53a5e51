namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Base of strategies that set the camera's position themselves (walking, following), rather
    /// than moving it by a relative change.
    /// </summary>
    public abstract class ACameraMovementStrategyDirect : ACameraMovementStrategy
    {
    }
}
