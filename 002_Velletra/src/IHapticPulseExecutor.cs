/// <summary>
/// Plays haptic pulses on a controller.
/// </summary>
public interface IHapticPulseExecutor
{
    void HapticPulse(HapticPulseType pulse);
}
