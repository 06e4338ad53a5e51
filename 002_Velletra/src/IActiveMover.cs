/// <summary>
/// Moves one target while a manipulation is in progress, then commits or cancels the move.
/// </summary>
public interface IActiveMover
{
    TransformData GetCurrentPosition();

    /// <summary>
    /// Applies the manipulation; false when it could not be applied.
    /// </summary>
    bool UpdateBy(TransformManipulation manip);

    void Commit();

    void Cancel();
}
