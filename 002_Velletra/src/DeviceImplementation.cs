using System;
using System.Linq;
using Velletra.Base.Core;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.XR;
using Velletra.RtcCommon;
using ReadyPlayerMe;
using Velletra.Comm;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class DeviceImplementation
{
    public Velletra.Comm.Comm.INetworkRequestImplementation NetworkImplementation { get; private set; }
    public Transform CameraRig { get; protected set; }

    public GameObject DesktopCtrl { get; protected set; }

    public SpectatorStateContainer Spectator { get; protected set; }
    public MouseKeyboardCtrlSetup DesktopMouseKeyboard { get; protected set; }
    
    public IRtcSystem RtcSystem { get; private set; }
    public ICapturer Capturer { get; private set; }

    public ICameraRigAccessor CameraRigAccessor;
    
    public IFileBrowser2D FileBrowser2D { get; private set; }
    public IPhotoGallery2D PhotoGallery2D { get; private set; }

    public iOSCameraResourceManager CameraResourceManager { get; } = new iOSCameraResourceManager();
    
    public GameObject LeftController => CameraRigAccessor.LeftController();

    public GameObject RightController => CameraRigAccessor.RightController();

    public Transform EyePosition => CameraRigAccessor.EyePosition()?.transform;

    /// <summary>
    /// Takes as many presets as Unity has quality levels, in this fixed order: with 3 quality names
    /// the result is Performance, Fast and Normal, and with six names it is still only these four.
    /// </summary>
    public GraphicSettings[] AllowedGraphicsSettings => Enumerable.Take(new[]
    {
        GraphicSettings.Performance,
        GraphicSettings.Fast,
        GraphicSettings.Normal,
        GraphicSettings.Quality
    }, QualitySettings.names.Length).ToArray();

    public void InitPrefabs()
    {
        var rigPrefab = DeviceBasedInterfaceProvider.GetCameraRigPrefab();
        // The empty GameObject means CameraRig is not left null, so the accessor setup below still
        // has a rig to attach to.
        CameraRig = rigPrefab != null ? Object.Instantiate(rigPrefab).transform : new GameObject("EmptyCameraRig").transform;
        var allCams = CameraRig?.GetComponentsInChildren<Camera>() ?? new Camera[0];

        foreach (var cam in allCams)
        {
            cam.clearStencilAfterLightingPass = true;
        }

        if (CameraRig != null)
        {
            CameraRigAccessor = DeviceBasedInterfaceProvider.AttachCameraRigManager(CameraRig.gameObject);
            
            CameraRig.gameObject.AddComponent<CameraRigDelayedSetupHandler>().Setup(CameraRigAccessor);

            var subsystem = HelperFunctions.GetXrSubsystem();
            
            //HotFix for bug with camera.Reset of a deactivated component that is using Command buffers
            if (subsystem?.SubsystemDescriptor.id == "Windows Mixed Reality Display")
            {
                var cam = CameraRigAccessor.GetAllCameras().FirstOrDefault();
                if (cam.actualRenderingPath == RenderingPath.DeferredShading)
                {
                    cam.renderingPath = RenderingPath.Forward;
                }
            }
        }

        if (DeviceInfo.Info.HasScreen)
        {
            Spectator = Object.Instantiate(Singletons.WellKnownAssets().CinemachineRigPrefab).GetComponent<SpectatorStateContainer>();
            Camera spectatorCamera = Spectator.gameObject.GetComponent<SpectatorStateContainer>().mainCamera;
            spectatorCamera.clearStencilAfterLightingPass = true;
            // The spectator camera renders only the screen layers.
            spectatorCamera.cullingMask = Layers.ScreenLayerMask;

            // Touch-capable devices get the touch control prefab; all others get the mouse prefab.
            DesktopCtrl = Object.Instantiate(DeviceInfo.Info.HasTouch ? Singletons.WellKnownAssets().TouchCtrlPrefab : Singletons.WellKnownAssets().MouseCtrlPrefab);
            DesktopMouseKeyboard = Object.Instantiate(Singletons.WellKnownAssets().MouseKeyboardInput).GetComponent<MouseKeyboardCtrlSetup>();
        }

        // Each rig camera starts from an empty mask and then gets exactly one mask, with spatial
        // AR checked before screen AR and VR as the default.
        foreach (var cam in CameraRigAccessor.GetAllCameras())
        {
            cam.cullingMask = 0;
            if (DeviceInfo.Info.HasSpatialAr)
            { 
                cam.cullingMask = Layers.ToLayerMask(Layers.CameraLayerMask.HMDArMask);
            }
            else if (DeviceInfo.Info.HasScreenAr)
            {
                cam.cullingMask = Layers.ToLayerMask(Layers.CameraLayerMask.ScreenArMask);
            }
            else
            {
                cam.cullingMask = Layers.ToLayerMask(Layers.CameraLayerMask.VrMask);
            }
            
            // The setup component is added to each camera separately, so every camera gets its
            // own.
            if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.Tilt5)
            {
                //For some reason tilt5 doesnt render postprocessing by default
                //Adding a second PP volume to the camera render layer does this
                cam.gameObject.AddComponent<SpatialCameraPostProcessingSetup>();
            }
        }

        PhotoGallery2D = DeviceBasedInterfaceProvider.GetPhotoGallery();
        FileBrowser2D = DeviceBasedInterfaceProvider.GetFileBrowser();
        
        NetworkImplementation = DeviceBasedInterfaceProvider.GetNetworkRequestImplementation();
    }

    public void InitPostSingletons()
    {
        RtcSystem = DeviceBasedInterfaceProvider.GetRtcSystem();
        Capturer = DeviceBasedInterfaceProvider.GetCapturer();
    }
}

public static class DeviceEnumExtension 
{
    /// <summary>
    /// These are exact, case-sensitive matches against lowercase ids, so "iOS" or "Android" would
    /// not match.
    /// </summary>
    public static bool IsiOS(this string dev) { return dev == "ios"; }
    public static bool IsAndroid(this string dev) { return dev == "android"; }
    public static bool IsMacOS(this string dev) { return dev == "macos"; }
    public static bool IsMagicLeap(this string dev) { return dev == "magicleap"; }
    public static bool IsWindows(this string dev) { return dev == "windows"; }

    /// <summary>
    /// These overloads read the device's DeviceId and defer to the string checks above.
    /// </summary>
    public static bool IsiOS(this IDeviceInfoImpl dev) { return dev.DeviceInfo.DeviceId.IsiOS(); }
    public static bool IsAndroid(this IDeviceInfoImpl dev) { return dev.DeviceInfo.DeviceId.IsAndroid(); }
    public static bool IsMacOS(this IDeviceInfoImpl dev) { return dev.DeviceInfo.DeviceId.IsMacOS(); }
    public static bool IsMagicLeap(this IDeviceInfoImpl dev) { return dev.DeviceInfo.DeviceId.IsMagicLeap(); }
    public static bool IsWindows(this IDeviceInfoImpl dev) { return dev.DeviceInfo.DeviceId.IsWindows(); }
}
