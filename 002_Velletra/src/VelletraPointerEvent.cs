using UnityEngine.EventSystems;

/// <summary>
/// A UI pointer event raised by one of the app's input contexts: carries the context that
/// pointed (so UI handlers know which controller or screen pointer acted), the button state that
/// caused it and the pointing sample it was raised from.
/// </summary>
public class VelletraPointerEvent : PointerEventData
{
    public IContextAccessor Context { get; }

    /// <summary>
    /// The button press, release or change behind the event; null for pure pointing events.
    /// </summary>
    public ButtonState ButtonState { get; set; }

    /// <summary>
    /// The pointing sample the event was raised from; an empty sample when none was given.
    /// </summary>
    public PointingState PointingState { get; set; }

    public VelletraPointerEvent(IContextAccessor context, EventSystem eventSystem, ButtonState buttonState = null, PointingState pointingState = null)
        : base(eventSystem)
    {
        Context = context;
        ButtonState = buttonState;
        PointingState = pointingState ?? new PointingState();
    }
}
