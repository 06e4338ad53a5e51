using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Spatial: turns the user about the up axis by a number of degrees (positive right), once.</summary>
    public class FixedRotate : ACameraMovementStrategyDirect
    {
        public float DegreesToTurn;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.RotateAroundEye(Angle.DegreesToRadians(DegreesToTurn), 0f);
            return MovementStrategyState.RequestEnd;
        }
    }
}
