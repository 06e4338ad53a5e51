using UnityEngine;

/// <summary>
/// Holds the device implementation the app runs on. Smallest holder that Singletons needs; the
/// start sequence that builds Device belongs to this class and is written separately.
/// </summary>
public class DeviceInitManager : MonoBehaviour
{
    public DeviceImplementation Device { get; protected set; }

    /// <summary>
    /// The device this build runs on (its id answers IsWindows, IsMacOS, ...).
    /// </summary>
    public IDeviceInfoImpl CurrentDevice => DeviceInfo.Info;
}
