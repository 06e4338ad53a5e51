/*
 * Describes a Windows desktop client without VR to the rest of the app. It supplies the
 * integration info sent to the server, fixed capability flags and level-of-detail thresholds.
 * Every value is constant except the engine and OS versions, which are read at runtime.
 */
using System;
using Velletra.Comm;
using UnityEngine;

public class WindowsEditorDeviceInfo : IDeviceInfoImpl
{
    /// <summary>
    /// A new object is built on each read, so callers never share one instance.
    /// </summary>
    public Velletra.Comm.Comm.ClientProvidedIntegrationInfo DeviceInfo => new Velletra.Comm.Comm.ClientProvidedIntegrationInfo()
    {
        DeviceId = "windows",
        DeviceMode = "desktop",
        ApplicationId = EditorVisibleConstants.PRODUCT_IDENTIFIER,
        ApplicationVersion = EditorVisibleConstants.VERSION,

        EngineId = "Unity",
        EngineVersion = Application.unityVersion,

        OperatingSystemId = "Windows",
        OperatingSystemVersion = Environment.OSVersion.VersionString
    };

    public bool HasScreen => true;
    public bool HasKeyboard => true;
    public bool HasTouch => false;
    public bool HasSpatial => false;
    public bool HasSpatialVr => false;
    public bool HasScreenAr => false;
    public bool HasSpatialAr => false;
    public bool SpatialArCalibrationsAllowed => false;
    public bool IsPhone => false;
    public bool IsTablet => false;
    public bool HasLocalFileImport => true;
    public bool HasStreamSources => true;
    public bool HasAppStream => true;
    public bool HasCameraAccess => true;
    public bool HasAudioOutputSwitching => true;
    public bool HasRuntimeGraphicsSwitching => true;
    public bool HasPdfSupport => true;
    public bool HasAppDownloadLinks => true;
    public bool HasResizableScreenAspectRatio => true;
    public bool HasJoystick => false;
    /// <summary>
    /// Unlike WindowsNoVrDeviceInfo, this class reports an on-screen joystick.
    /// </summary>
    public bool HasVirtualJoystick => true;
    public bool HasDeepLinking => true;
    public bool RequiresSpecialSsoCodeInput => false;
    /// <summary>
    /// 4,000,000,000 is above int.MaxValue (2,147,483,647), which is why these thresholds are long.
    /// The block threshold is twice the warning threshold.
    /// </summary>
    public long LoDBlockThreshold => 4000000000; //4gb
    public long LoDWarningThreshold => 2000000000; //2gb
    public float LoDSystemThresholdMultiplier => 1f;
    public bool LoDSystemForceLoDs => false;
    public ClientDeviceTypeEnum DeviceType => ClientDeviceTypeEnum.Desktop;
    public ISpatialCanvasPreferences SpatialCanvasPreferences => new DefaultCanvasPreferences();
}
