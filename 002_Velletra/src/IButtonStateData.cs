/// <summary>
/// Extra data carried by a button state (axis values, touches, modifiers, ...).
/// </summary>
public interface IButtonStateData
{
}
