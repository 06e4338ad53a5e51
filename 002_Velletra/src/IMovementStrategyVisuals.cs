/// <summary>
/// Visual feedback for a movement strategy while an object is moved.
/// </summary>
public interface IMovementStrategyVisuals
{
    void SetMovementStrat(IMovementStrategy strat);
    void Setup(TransformData obWorldPos);
    void Shutdown();
}
