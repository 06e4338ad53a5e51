namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Base of the camera movement strategies.
    /// </summary>
    public abstract class ACameraMovementStrategy : ICameraMovementStrategy
    {
        /// <summary>How much faster boosted movement is.</summary>
        public float BoostMultiplier = 3f;

        public abstract MovementStrategyState Execute(CameraData targetData, float timestep);
    }
}
