/// <summary>
/// Receives a context's pointing and button input: first asked whether it takes an interaction or
/// change, then given its begin, changes and end.
/// </summary>
public interface IInputReceiver
{
    void ReceivePointing(IContextAccessor c, PointingState state);
    bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state);
    void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state);
    void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state);
    bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state);
    void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state);
}
