/// <summary>
/// The haptic pulses a controller can play.
/// </summary>
public enum HapticPulseType
{
    None,
    SingleTick,
    ShortBurst,
    LongBurst,
}
