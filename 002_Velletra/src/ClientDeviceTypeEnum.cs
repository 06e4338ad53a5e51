/// <summary>
/// The kind of device the client runs on, as reported by DeviceInfo.Info.DeviceType. Unknown is
/// the default.
/// </summary>
public enum ClientDeviceTypeEnum
{
    Unknown,
    Undefined,
    Desktop,
    StandardDesktop,
    Phone,
    PhoneiOS,
    PhoneAndroid,
    PhoneAR,
    Tablet,
    WebGlMobile,
    VMobile,
    VR,
}
