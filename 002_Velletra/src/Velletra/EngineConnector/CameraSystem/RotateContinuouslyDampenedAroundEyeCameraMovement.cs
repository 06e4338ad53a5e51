using System;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Coasting after a drag: keeps turning around the eye against the given rates (which callers
    /// take as past minus present angle per second), each rate decaying by its dampening per
    /// second, and ends when both are near zero.
    /// </summary>
    public class RotateContinuouslyDampenedAroundEyeCameraMovement : ACameraMovementStrategy
    {
        public float AzimuthRadiansPerSecond;
        public float InclineRadiansPerSecond;
        public float DampeningAzimuth = 10f;
        public float DampeningIncline = 10f;
        public float StopBelowRadiansPerSecond = 0.01f;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.RotateAroundEye(-AzimuthRadiansPerSecond * timestep, -InclineRadiansPerSecond * timestep);
            AzimuthRadiansPerSecond *= MathF.Exp(-DampeningAzimuth * timestep);
            InclineRadiansPerSecond *= MathF.Exp(-DampeningIncline * timestep);
            bool done = System.Math.Abs(AzimuthRadiansPerSecond) < StopBelowRadiansPerSecond
                        && System.Math.Abs(InclineRadiansPerSecond) < StopBelowRadiansPerSecond;
            return done ? MovementStrategyState.RequestEnd : MovementStrategyState.Running;
        }
    }
}
