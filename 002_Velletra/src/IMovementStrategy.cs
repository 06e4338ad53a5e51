/// <summary>
/// A rule applied while an object is moved (snapping, flipping, ...): it adds its manipulations
/// for the current input.
/// </summary>
public interface IMovementStrategy
{
    void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState);
}
