/// <summary>
/// What the device the app runs on can do: its displays, inputs, platform features and level-of-
/// detail budget. DeviceInfo.Info returns the implementation for this build.
/// </summary>
public interface IDeviceInfoImpl
{
    /// <summary>
    /// The device as reported to the server (DeviceId: "windows", "ios", "quest", ...).
    /// </summary>
    Velletra.Comm.Comm.ClientProvidedIntegrationInfo DeviceInfo { get; }

    ClientDeviceTypeEnum DeviceType { get; }

    bool HasScreen { get; }
    bool HasKeyboard { get; }
    bool HasTouch { get; }
    bool HasSpatial { get; }
    bool HasSpatialVr { get; }
    bool HasScreenAr { get; }
    bool HasSpatialAr { get; }
    bool SpatialArCalibrationsAllowed { get; }
    bool IsPhone { get; }
    bool IsTablet { get; }
    bool HasLocalFileImport { get; }
    bool HasStreamSources { get; }
    bool HasAppStream { get; }
    bool HasCameraAccess { get; }
    bool HasAudioOutputSwitching { get; }
    bool HasRuntimeGraphicsSwitching { get; }
    bool HasPdfSupport { get; }
    bool HasAppDownloadLinks { get; }
    bool HasResizableScreenAspectRatio { get; }
    bool HasJoystick { get; }
    bool HasVirtualJoystick { get; }
    bool HasDeepLinking { get; }
    bool RequiresSpecialSsoCodeInput { get; }

    /// <summary>
    /// Loaded content size (bytes) above which further loads are blocked.
    /// </summary>
    long LoDBlockThreshold { get; }

    /// <summary>
    /// Loaded content size (bytes) above which the user is warned.
    /// </summary>
    long LoDWarningThreshold { get; }

    float LoDSystemThresholdMultiplier { get; }
    bool LoDSystemForceLoDs { get; }

    ISpatialCanvasPreferences SpatialCanvasPreferences { get; }
}
