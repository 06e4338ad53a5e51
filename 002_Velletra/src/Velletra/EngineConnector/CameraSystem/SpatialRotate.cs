using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Spatial: a snap turn of <see cref="DegreesToTurn"/> to the right or left, once.</summary>
    public class SpatialRotate : ACameraMovementStrategyDirect
    {
        public float DegreesToTurn = 45f;
        public bool TurnRight = true;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.RotateAroundEye(Angle.DegreesToRadians(TurnRight ? DegreesToTurn : -DegreesToTurn), 0f);
            return MovementStrategyState.RequestEnd;
        }
    }
}
