namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Whether a camera movement strategy keeps running.
    /// </summary>
    public enum MovementStrategyState
    {
        Running,
        RequestEnd
    }
}
