/*
 * Reports the capabilities of a Windows desktop build with no VR: integration info for the server,
 * capability flags and level-of-detail thresholds. It matches WindowsEditorDeviceInfo except that
 * no virtual joystick is offered.
 */
using System;
using Velletra.Comm;
using UnityEngine;

public class WindowsNoVrDeviceInfo : IDeviceInfoImpl
{
    /// <summary>
    /// The engine version comes from Application.unityVersion and the OS version from
    /// Environment.OSVersion on each read. Every other field is fixed.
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
    /// HasJoystick is also false, so this class reports no joystick of either kind.
    /// </summary>
    public bool HasVirtualJoystick => false;
    public bool HasDeepLinking => true;
    public bool RequiresSpecialSsoCodeInput => false;
    public long LoDBlockThreshold => 4000000000; //4gb
    public long LoDWarningThreshold => 2000000000; //2gb
    public float LoDSystemThresholdMultiplier => 1f;
    public bool LoDSystemForceLoDs => false;
    public ClientDeviceTypeEnum DeviceType => ClientDeviceTypeEnum.Desktop;
    /// <summary>
    /// A new DefaultCanvasPreferences instance is created on each read.
    /// </summary>
    public ISpatialCanvasPreferences SpatialCanvasPreferences => new DefaultCanvasPreferences();
}
