/*
 * Runs the spectator screen cameras: it picks between a main camera and an XR follower camera,
 * feeds a CameraDataManager into Cinemachine virtual cameras each frame, and switches priority
 * between a perspective and an orthographic virtual camera. Start caches scene targets, builds
 * derived settings (an aspect-scaled shoulder offset and camera-on flags combined with AR mode),
 * subscribes handlers and applies current values. OnDestroy unsubscribes them. Update relies on
 * fields set in Start, such as the camera offset component.
 */
using Assets.Scripts;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Cinemachine;
using UnityEngine;

public class SpectatorStateContainer : MonoBehaviour
{
    public ISetting<bool> SpectatorViewingXrCamera = new Setting<bool>(false);
    /// <summary>
    /// Refreshed from the main camera every frame, so the shoulder offset recomputes when the
    /// window shape changes.
    /// </summary>
    private ISetting<float> spectatorCameraAspect = new Setting<float>(1);

    public CameraDataManager CameraManager = new CameraDataManager();

    [SerializeField] private Camera XrFollowerCamera;

    internal CameraFollower CameraFollower;
    internal CameraControlPropertiesFollower CameraControlPropertyFollower;

    public Camera CurrentCamera => SpectatorViewingXrCamera.Value ? XrFollowerCamera : mainCamera;

    /// <summary>
    /// Caps the camera step so that a 0.5 s hitch advances camera smoothing by only 0.06 s.
    /// </summary>
    private const float TIMESTEP_MAX = 0.06f;
    private IReadonlySetting<bool> mainCamOn;
    private IReadonlySetting<bool> xrViewCamOn;
    
    internal Transform lookAt, localPosition;

    [SerializeField] internal Camera mainCamera;
    [SerializeField] public Camera gizmoCamera;
    [SerializeField] public CinemachineBrain brain;
    [SerializeField] public CinemachineVirtualCamera orthoCam;
    [SerializeField] public CinemachineVirtualCamera povCam;

    private float vel;

    private void Start()
    {
        spectatorCameraAspect.Value = mainCamera.aspect;
        lookAt = transform.Find("targets/LookAt");
        localPosition = transform.Find("targets/LocalPosition");

        mainCamera.cullingMask = Layers.ScreenLayerMask;
        XrFollowerCamera.cullingMask = Layers.VrLayerMask;

        cco = povCam.GetComponent<CinemachineCameraOffset>();
        orthoLens = orthoCam.m_Lens;

        // The offset is clamped to [-1, 1] and scaled by -0.5 and by aspect divided by 1.7: offset
        // 1 at aspect 1.7 gives -0.5, and at aspect 1.0 gives about -0.294.
        aspectResolvedShoulderOffset = new MultiTranslatingSetting<float, float, float>(
            UserSettings.Instance.ShoulderOffset, spectatorCameraAspect,
            (shoulderOffs, camAspect) => { return Mathf.Clamp(shoulderOffs,-1f,1f) * -0.5f * camAspect * (1f/1.7f); });
        
        // No immediate call follows, so the strategy is only added after the offset or aspect
        // first changes.
        aspectResolvedShoulderOffset.ChangedEvent += AspectResolvedShoulderOffsetOnChangedEvent;

        Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType
                  .ChangedEvent += SetCameraPriorities;
        // The old value is ignored by the handler; this call applies the current camera type now.
        SetCameraPriorities(Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value, CameraType.ThirdPersonShooter);

        CameraFollower = gameObject.AddComponent<CameraFollower>();
        CameraControlPropertyFollower = gameObject.AddComponent<CameraControlPropertiesFollower>();
        CameraControlPropertyFollower.Setup();

        if (DeviceInfo.Info.HasSpatial)
        {
            // On spatial devices the XR follower camera copies the eye transform's activity,
            // position and rotation.
            var cpy = XrFollowerCamera.gameObject.AddComponent<TransformCopierScript>();
            cpy.activeSrc = Singletons.EyePosition();
            cpy.posSrc = Singletons.EyePosition();
            cpy.rotSrc = Singletons.EyePosition();
        }

        // This holds "not in AR": mainCamOn is true when not viewing the XR camera and not in AR,
        // xrViewCamOn is true when viewing it and not in AR, and in AR both are off.
        var inArMode = Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Inverse();
        mainCamOn = SpectatorViewingXrCamera.Inverse().AndSetting(inArMode);
        xrViewCamOn = SpectatorViewingXrCamera.AndSetting(inArMode);
        
        mainCamOn.ChangedEvent += MainCamOnOnChangedEvent;
        xrViewCamOn.ChangedEvent += XrViewCamOnOnChangedEvent;
        
        MainCamOnOnChangedEvent(mainCamOn.Value, false);
        XrViewCamOnOnChangedEvent(xrViewCamOn.Value, false);
    }

    private void AspectResolvedShoulderOffsetOnChangedEvent(float newvalue, float oldvalue)
    {
        // Only for the third-person shooter type: X is the offset value times the negated base Z,
        // Y and Z are kept from the base offset, and the current incline is carried over.
        if (Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value == CameraType.ThirdPersonShooter)
        {
            var offset = new ThirdPersonShooterCameraViewStrategy()
            {
                Offset = new Float3(
                    newvalue * -CameraData.ThirdPersonShooter.Offset.Z, 
                    CameraData.ThirdPersonShooter.Offset.Y, 
                    CameraData.ThirdPersonShooter.Offset.Z), 
                InclineRadians = CameraManager.Current.InclineRadians
            };
            
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(offset);
        }
    }

    private void MainCamOnOnChangedEvent(bool newValue, bool oldValue)
    {
        mainCamera.enabled = newValue;
        gizmoCamera.enabled = newValue;
    }

    private void XrViewCamOnOnChangedEvent(bool newValue, bool oldValue)
    {
        XrFollowerCamera.enabled = newValue;
    }

    private void Update()
    {
        spectatorCameraAspect.Value = mainCamera.aspect;
        
        // Steps the camera data first, then applies it to the main camera, then copies the
        // resulting offset into the Cinemachine offset.
        CameraManager.UpdateCamera(Mathf.Min(Time.deltaTime, TIMESTEP_MAX));
        CameraManager.ApplyToCamera(mainCamera, lookAt, localPosition);

        cco.m_Offset = CameraManager.Current.Offset.ToVec3();

        if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.PhoneAR)
        {
            povCam.m_Lens.FieldOfView = 80f; // Fix the FOV of the phone, so we don't dramatically change it when entering and exiting AR mode
        }
        else
        {
            // The manager stores FOV in radians; Cinemachine lenses take degrees.
            povCam.m_Lens.FieldOfView = CameraManager.Current.FovRadians.RadiansToDegrees();
        }
        povCam.m_Lens.NearClipPlane = mainCamera.nearClipPlane;
        povCam.m_Lens.FarClipPlane = mainCamera.farClipPlane;

        gizmoCamera.fieldOfView = CameraManager.Current.FovRadians.RadiansToDegrees();

        // Orthographic size is only pushed while the current type is orthographic.
        if (CameraManager.Current.CamType == Velletra.EngineConnector.CameraSystem.CameraType.Orthographic)
        {
            orthoCam.m_Lens.OrthographicSize = CameraManager.Current.OrthoHeight;
        }
    }

    /// <summary>
    /// Also resets movement speeds: Walk and Fly use the user defaults and zero the camera offset,
    /// while any other state uses fixed speeds of 1.5 and 3.5. Cinemachine shows the virtual camera
    /// with the higher priority; unlisted types return and leave priorities as they were.
    /// </summary>
    public void SetCameraPriorities(CameraType newValue, CameraType oldValue)
    {
        if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.Walk || UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.Fly)
        {
            cco.m_Offset = Vector3.zero;
            UserSettings.Instance.MovementSpeed.Value    = UserSettings.Instance.defaultMovementSpeed;
            UserSettings.Instance.ShiftDownSpeed.Value = UserSettings.Instance.defaultShiftDownSpeed;
        }
        else
        {
            UserSettings.Instance.MovementSpeed.Value    = 1.5f;
            UserSettings.Instance.ShiftDownSpeed.Value = 3.5f;
        }

        switch (newValue)
        {
            default:
                return;

            case CameraType.Perspective:
                povCam.Priority = 1;
                orthoCam.Priority = 0;
                break;
            case CameraType.ThirdPersonRPG:
                povCam.Priority = 1;
                orthoCam.Priority = 0;
                break;
            case CameraType.ThirdPersonShooter:
                povCam.Priority = 1;
                orthoCam.Priority = 0;
                break;
            case CameraType.OrthoFrontToBack:
                povCam.Priority = 0;
                orthoCam.Priority = 1;
                break;
            case CameraType.OrthoLeftToRight:
                povCam.Priority = 0;
                orthoCam.Priority = 1;
                break;
            case CameraType.OrthoTopDown:
                povCam.Priority = 0;
                orthoCam.Priority = 1;
                break;
        }
    }

    CinemachineBasicMultiChannelPerlin[] cameraNoises;
    CinemachineCameraOffset cco;

    LensSettings orthoLens;
    private IReadonlySetting<float> aspectResolvedShoulderOffset;

    /// <summary>
    /// Read-only view of the aspect-scaled shoulder offset built in Start.
    /// </summary>
    public IReadonlySetting<float> AspectResolvedShoulderOffset => aspectResolvedShoulderOffset;

    private void OnDestroy()
    {
        Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType
                  .ChangedEvent -= SetCameraPriorities;
        
        mainCamOn.ChangedEvent -= MainCamOnOnChangedEvent;
        xrViewCamOn.ChangedEvent -= XrViewCamOnOnChangedEvent;
        
        aspectResolvedShoulderOffset.ChangedEvent -= AspectResolvedShoulderOffsetOnChangedEvent;
    }

    /// <summary>
    /// Resets every sibling under the targets parent to the origin and identity rotation; the loop
    /// variable shadows the component's own transform.
    /// </summary>
    private void OnDisable()
    {
        foreach (Transform transform in localPosition.transform.parent)
        {
            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;
        }
    }
}

/// <summary>
/// Holds a connection id as a setting that starts as an empty string.
/// </summary>
public class SpectatorCameraData
{
    public ISetting<string> ConnectionIdToFollow = new Setting<string>("");
}
