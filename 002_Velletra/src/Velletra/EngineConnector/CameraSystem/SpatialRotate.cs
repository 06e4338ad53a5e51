using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Spatial: turns the user to the right or left as the user's <see cref="VrTurnState"/> says: a snap
    /// turn of 45 or 90 degrees once, or (smooth turn) a steady turn for as long as the strategy is on the
    /// camera (the caller removes it when the button is released).
    /// </summary>
    public class SpatialRotate : ACameraMovementStrategyDirect
    {
        public VrTurnState DegreesToTurn = VrTurnState.Default;
        public bool TurnRight = true;

        /// <summary>Turn rate of the smooth turn.</summary>
        public float SmoothDegreesPerSecond = 90f;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            float degrees = DegreesToTurn switch
            {
                VrTurnState.SmoothTurn => SmoothDegreesPerSecond * timestep,
                VrTurnState.ClickTurn90 => 90f,
                _ => 45f
            };
            targetData.RotateAroundEye(Angle.DegreesToRadians(TurnRight ? degrees : -degrees), 0f);
            return DegreesToTurn == VrTurnState.SmoothTurn ? MovementStrategyState.Running : MovementStrategyState.RequestEnd;
        }
    }
}
