/// <summary>
/// Button state data that knows which modifier keys were held.
/// </summary>
public interface IModifiersButtonStateData : IButtonStateData
{
    bool ShiftDown { get; }
    bool CtrlDown { get; }
    bool AltDown { get; }
}
