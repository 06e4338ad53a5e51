namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Base of the smoothed moves: captures the pose on the first step and blends from it to the
    /// target over <see cref="TotalTime"/> seconds (smooth-step), then ends.
    /// </summary>
    public abstract class ATimedCameraMovement : ACameraMovementStrategy
    {
        public float TotalTime = 1f;

        float elapsed;
        CameraData start;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            if (start == null)
                start = targetData.Clone();
            elapsed += timestep;
            float t = TotalTime <= 0f ? 1f : System.Math.Clamp(elapsed / TotalTime, 0f, 1f);
            float s = t * t * (3f - 2f * t);
            Blend(start, targetData, s);
            return t >= 1f ? MovementStrategyState.RequestEnd : MovementStrategyState.Running;
        }

        /// <summary>Sets <paramref name="target"/> to the pose <paramref name="s"/> (0..1) of the way from <paramref name="from"/>.</summary>
        protected abstract void Blend(CameraData from, CameraData target, float s);
    }
}
