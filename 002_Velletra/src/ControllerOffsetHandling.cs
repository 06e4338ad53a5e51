/*
 * Picks platform-specific implementations from HelperFunctions.GetWindowsVrImplementation and
 * hands them out through static factories. Some factories add a component to a supplied
 * GameObject; others construct a plain object. Vive and Tilt5 each get their own branch, and
 * UnityXR or the remaining values fall through to defaults, which can be null or an empty
 * implementation. The AR managers are shared static state: EstablishArHandlers fills them with
 * empty managers, and DestroyArHandlers stops, shuts down and clears them. DeviceInfo and the
 * window name changer are built once on first request and then reused.
 */
using UnityEngine;
using Velletra.EngineConnector;

/// <summary>
/// Component that AttachHapticPulseExecutor adds for Tilt5; it accepts pulses and ignores them.
/// </summary>
public class EmptyHapticPulseExecutor : ControllerAttachment, IHapticPulseExecutor
{
    public void HapticPulse(HapticPulseType pulse)
    {
        //No-op
    }
}
public static class DeviceBasedInterfaceProvider
{
    #region start and stop xr and ar

    /// <summary>
    /// Hold the AR managers between EstablishArHandlers and DestroyArHandlers; they are null before
    /// the first establish and after each destroy.
    /// </summary>
    private static IArSessionManager arSessionManager;
    private static IArImageTrackerManager arImageTracker;
    private static IArPlanesManager arPlanesManager;

    /// <summary>
    /// Public and settable from outside; DestroyArHandlers destroys whatever object it holds.
    /// </summary>
    public static GameObject arSessionOb;

    #endregion

    #region device info impl

    public static IDeviceInfoImpl GetDeviceInfoImpl()
    {
        // Any value other than None, including Vive, Tilt5 and UnityXR, yields the XR device info.
        if (HelperFunctions.GetWindowsVrImplementation != HelperFunctions.WindowsVrImplementation.None)
            return new WindowsXrDeviceInfo();
        else
            return new WindowsNoVrDeviceInfo();
    }

    #endregion

    #region device setup script

    public static IDeviceSetup GetDeviceSetupScript()
    {
        return new EmptyDeviceSetup();
    }

    #endregion

    #region controller offset impl

    /// <summary>
    /// Vive gets its own executor and Tilt5 the empty one; every other value, None included, falls
    /// back to the UnityXR executor.
    /// </summary>
    public static IHapticPulseExecutor AttachHapticPulseExecutor(GameObject go)
    {
        //no tilt-5 implementation of haptic feedback
        if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.ViveInputHandler) return go.AddComponent<ViveHapticPulseExecutor>();
        else if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.Tilt5) return go.AddComponent<EmptyHapticPulseExecutor>();
        else return go.AddComponent<UnityXrHapticPulseExecutor>();
    }

    #endregion

    #region get input handler

    public static ControllerInputHandler AttachInputHandler(GameObject go)
    {
        // Same three-way choice as the haptic executor: values other than Vive and Tilt5, None
        // included, get the UnityXR handler.
        if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.ViveInputHandler) return go.AddComponent<ViveInputHandler>();
        else if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.Tilt5) return go.AddComponent<Tilt5InputHandler>();
        else return go.AddComponent<UnityXrInputHandler>();
    }

    #endregion

    #region get camera rig

    /// <summary>
    /// the prefab to use for a device camera rig
    /// </summary>
    public static GameObject GetCameraRigPrefab()
    {
        // For None, or any value outside the three listed, the result is null, so callers must
        // handle a missing prefab.
        if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.ViveInputHandler) return Singletons.WellKnownAssets().CameraRigVive;
        else if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.Tilt5) return Singletons.WellKnownAssets().Tilt5CameraRig;
        else if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.UnityXR) return Singletons.WellKnownAssets().CameraRigUnityXr;
        else return null;
    }

    public static ICameraRigAccessor AttachCameraRigManager(GameObject go)
    {
        // Unlike the prefab lookup, the None case still adds a component, an
        // EmptyCameraRigAccessor whose lookups return null.
        if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.ViveInputHandler) return go.AddComponent<ViveCameraRigAccessor>();
        else if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.Tilt5) return go.AddComponent<Tilt5CameraRigAccessor>();
        else if(HelperFunctions.GetWindowsVrImplementation==HelperFunctions.WindowsVrImplementation.UnityXR)return go.AddComponent<UnityXrCameraRigAccessor>();

        else return go.AddComponent<EmptyCameraRigAccessor>();
    }

    #endregion

    #region controller attachment stuff

    public static IControllerOffsets GetControllerOffsets()
    {
        // No offsets exist for None; callers receive null.
        if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.ViveInputHandler) return new ViveControllerOffsets();
        else if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.Tilt5) return new Tilt5ControllerOffsets();
        else if (HelperFunctions.GetWindowsVrImplementation == HelperFunctions.WindowsVrImplementation.UnityXR) return new UnityXrControllerOffsets();
        else return null;
    }

    #endregion

    #region ar session handlers

    public static IArSessionManager ArSessionManager => arSessionManager;
    public static IArImageTrackerManager ArImageTracker => arImageTracker;
    public static IArPlanesManager ArPlanesManager => arPlanesManager;

    public static void EstablishArHandlers()
    {
        // Tearing down first stops and releases any managers left from an earlier call before new
        // ones replace them.
        DestroyArHandlers();

        arSessionManager = new EmptyArSessionManager();
        arImageTracker = new EmptyArImageTrackerManager();
        arPlanesManager = new EmptyArPlanesManager();
    }

    public static void DestroyArHandlers()
    {
        // The null-conditional calls let this run before any handlers exist. All three managers
        // are stopped before the image tracker is shut down.
        arSessionManager?.Stop();

        arImageTracker?.Stop();

        arPlanesManager?.Stop();

        arImageTracker?.Shutdown();

        Object.Destroy(arSessionOb);

        // After this, the ArSessionManager, ArImageTracker and ArPlanesManager properties return
        // null until EstablishArHandlers runs again.
        arSessionManager = null;
        arImageTracker = null;
        arPlanesManager = null;
    }

    #endregion
    #region get interface for media information

    public static Velletra.EngineConnector.ICapturer GetCapturer()
    {
        // Reads the proxy client from the SystemProxyManagerScript instance at call time, and each
        // call builds a new capturer.
        return new Assets.Scripts.Capture.CapturerViaProxy(Assets.Scripts.SystemProxyManagerScript.Instance.SystemProxyClient);
    }

    public static IFileBrowser2D GetFileBrowser()
    {
        return new SystemProxyFileBrowser2D();
    }

    public static IPhotoGallery2D GetPhotoGallery()
    {
        // No photo gallery is provided here; callers receive null.
        return null;
    }

    #endregion

    #region get dictation provider

    /// <summary>
    /// Adds the platform dependent component for dictation
    /// </summary>
    public static Assets.Scripts.IDictationWrapper AttachDictationWrapper(GameObject go)
    {
        return go.AddComponent<VoiceDetectorWindows>();
    }

    /// <summary>
    /// Adds the platform dependent component for scheduling
    /// </summary>
    public static Velletra.EngineConnector.IUnityScheduler AttachScheduler(GameObject go)
    {
        return go.AddComponent<Velletra.EngineConnector.UnityScheduler>();
    }

    #endregion

    #region RTC System

    public static Velletra.RtcCommon.IRtcSystem GetRtcSystem()
    {
        // A missing proxy client and any exception while building the proxy-backed system both
        // lead to RtcSystemUnavailable. Callers therefore always get a usable object.
        try
        {
            // If we don't have the system proxy, we can't get the RTC system.
            if (Assets.Scripts.SystemProxyManagerScript.Instance.SystemProxyClient == null)
                return new Velletra.RtcCommon.RtcSystemUnavailable();

            return new Velletra.SystemProxy.RtcSystemViaProxy(Assets.Scripts.SystemProxyManagerScript.Instance.SystemProxyClient);
        }
        catch (System.Exception ex)
        {
            Velletra.Base.Core.DebugOutput.Log($"Failed to configure RtcSystem. Will disable communications. Error was {ex}");
            return new Velletra.RtcCommon.RtcSystemUnavailable();
        }
    }

    #endregion

    #region Network Requests

    public static Velletra.Comm.Comm.INetworkRequestImplementation GetNetworkRequestImplementation()
    {
        return new Velletra.Comm.Comm.FrameworkNetworkRequestImplementation();
    }

    #endregion
    #region window name changer

    static IWindowNameChanger windowNameChanger;
    /// <summary>
    /// Created on the first call and cached in windowNameChanger; later calls return the same
    /// instance.
    /// </summary>
    public static IWindowNameChanger WindowNameChanger()
    {
        if (windowNameChanger == null)
            windowNameChanger = new WindowNameChangerWindows();

        return windowNameChanger;
    }

    #endregion
    #region window maximizer

    static IWindowMaximizer windowMaximizer;
    public static IWindowMaximizer WindowMaximizer()
    {
        // Unlike WindowNameChanger, each call constructs a new WindowMaximizer and overwrites the
        // field.
        windowMaximizer = new WindowMaximizer();
        return windowMaximizer;
    }

    #endregion
}

/// <summary>
/// Class to allow easy retrieval of device information for role checks
/// </summary>
public static class DeviceInfo
{
    /// <summary>
    /// Null until the Info getter first runs.
    /// </summary>
    private static IDeviceInfoImpl info = null;

    /// <summary>
    /// Gets device info cached instance
    /// </summary>
    public static IDeviceInfoImpl Info
    {
        get
        {
            // Resolved once, so a later change to the VR implementation doesn't affect the cached
            // value.
            if (info == null)
                info = DeviceBasedInterfaceProvider.GetDeviceInfoImpl();
            
            return info;
        }
    }
}
