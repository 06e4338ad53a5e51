using Velletra.Comm.Comm.LocalTypes;

/// <summary>
/// A board part that changes its rendering when the board's level of detail changes.
/// </summary>
public interface IBoardLevelOfDetailReceiver
{
    void NotifyBoardDetailModeChanged(CurrentRenderedModeEnum toMode);
}
