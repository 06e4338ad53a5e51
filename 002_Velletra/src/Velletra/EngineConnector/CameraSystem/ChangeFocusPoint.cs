using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Moves the focus point (the eye follows, keeping the view), once.</summary>
    public class ChangeFocusPoint : ACameraMovementStrategy
    {
        public Float3 newFocusPoint;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.FocusPoint = newFocusPoint;
            return MovementStrategyState.RequestEnd;
        }
    }
}
