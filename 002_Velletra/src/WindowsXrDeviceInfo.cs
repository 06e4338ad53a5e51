/*
 * Reports the capabilities of a Windows build that offers VR alongside desktop. Unlike the
 * desktop-only classes, the spatial, AR and joystick flags are not fixed. They are computed from
 * the current VR implementation and device from HelperFunctions each time they are read.
 */
using System;
using Velletra.Comm;
using UnityEngine;
using static Velletra.EngineConnector.HelperFunctions;
using Velletra.EngineConnector;

public class WindowsXrDeviceInfo : IDeviceInfoImpl
{
    public Velletra.Comm.Comm.ClientProvidedIntegrationInfo DeviceInfo => new Velletra.Comm.Comm.ClientProvidedIntegrationInfo()
    {
        DeviceId = "windows",
        DeviceMode = "vr;desktop",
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
    /// <summary>
    /// With None, HasSpatial is false and HasSpatialVr is true. With Tilt5, HasSpatial and
    /// HasSpatialAr are true and HasSpatialVr is false. Any other implementation gives spatial VR
    /// without AR.
    /// </summary>
    public bool HasSpatial => GetWindowsVrImplementation != WindowsVrImplementation.None;
    public bool HasSpatialVr => GetWindowsVrImplementation != WindowsVrImplementation.Tilt5;
    public bool HasScreenAr => false;
    public bool HasSpatialAr => GetWindowsVrImplementation == WindowsVrImplementation.Tilt5;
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
    /// <summary>
    /// False only when the current device is a Vive.
    /// </summary>
    public bool HasJoystick => CurrentVrDevice != WindowsVrDevice.Vive;
    public bool HasVirtualJoystick => false;
    public bool HasDeepLinking => true;
    public bool RequiresSpecialSsoCodeInput => false;
    public long LoDBlockThreshold => 4000000000; //4gb
    public long LoDWarningThreshold => 2000000000; //2gb
    public float LoDSystemThresholdMultiplier => 1f;
    public bool LoDSystemForceLoDs => false;
    /// <summary>
    /// Reported as VR whichever VR implementation is current, including None.
    /// </summary>
    public ClientDeviceTypeEnum DeviceType => ClientDeviceTypeEnum.VR;
    public ISpatialCanvasPreferences SpatialCanvasPreferences => new DefaultCanvasPreferences();
}
