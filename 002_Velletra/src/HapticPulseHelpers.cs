public static class HapticPulseHelpers
{
    /// <summary>
    /// Each pulse kind maps to a duration: 0.5 ms for a single tick, 5 ms for a short burst, 10 ms
    /// for a long burst, and 5 ms for anything else.
    /// </summary>
    public static float ToMilliseconds(this HapticPulseType pulse)
    {
        if (pulse == HapticPulseType.SingleTick)
            return .5f;

        if (pulse == HapticPulseType.ShortBurst)
            return 5;

        if (pulse == HapticPulseType.LongBurst)
            return 10;

        return 5f;
    }
}

#region platform abstractions

/// <summary>
/// interface for changing the program's window name from common code
/// </summary>
public interface IWindowNameChanger
{
    /// <summary>
    /// Changes the program's window name
    /// </summary>
    /// <param name="newWindowName"></param>
    void ChangeWindowName(string newWindowName);
}

/// <summary>
/// window name changer that does nothing
/// </summary>
public class EmptyWindowNameChanger : IWindowNameChanger
{
    /// <summary>
    /// Changes the program's window name
    /// </summary>
    /// <param name="newWindowName"></param>
    public void ChangeWindowName(string newWindowName)
    {
        //no-op
    }
}
#endregion
