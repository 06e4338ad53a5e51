using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Moves eye and focus by a world-space vector, once.</summary>
    public class PanByViewGivenDirectionCameraMovement : ACameraMovementStrategy
    {
        public Float3 Direction;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.FocusPoint += Direction;
            return MovementStrategyState.RequestEnd;
        }
    }
}
