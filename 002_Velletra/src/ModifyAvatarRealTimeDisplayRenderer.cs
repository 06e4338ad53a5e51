/*
 * Renders a preview of the connected user's avatar on a pedestal into a 1024×1024 render texture,
 * using a dedicated camera that sees only the menu avatar layer. Awake builds the avatar
 * hierarchy, binds it to the user's name, location and picture, and sets up orbiting camera
 * strategies. It then ends in the hidden state. Each frame, Update feeds a fixed idle pose scaled
 * by the avatar's body scale and advances the camera, while SpinAroundAvatar adds orbit input.
 * Showing and hiding are counted, so the camera, avatar and pedestal stay active while any caller
 * still holds a hook.
 */
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Velletra.UI;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class ModifyAvatarRealTimeDisplayRenderer : MonoBehaviour
{
    public Camera avatarCamera;
    public RenderTexture RenderTexture;
    private readonly CameraDataManager cameraDataManager = new CameraDataManager();
    
    private GameObject techPedestal;
    
    /// <summary>
    /// Set through UpdateAvatar; Update does nothing while it is null.
    /// </summary>
    internal readonly ISetting<AvatarDataLive> avatarInfo = new Setting<AvatarDataLive>(null);
    private readonly ISetting<CoPresenceLive> coPresence = new Setting<CoPresenceLive>(null);
    private GameObject avatar;
    
    /// <summary>
    /// Counts hooks taken by HookRealtimeAvatarDisplay and released by UnhookRealtimeAvatarDisplay.
    /// </summary>
    private readonly CountedBool hookedDisplays = new CountedBool();
    
    private AvatarDisplay avatarDisplay;

    /// <summary>
    /// Usable only after Awake has created avatarDisplay.
    /// </summary>
    public IReadonlySetting<bool> AvatarIsRigged => avatarDisplay.BodyIsRiggedAvatar;

    public ISetting<bool> AvatarUploading => avatarDisplay.AvatarUploading;

    public void UpdateAvatar(AvatarDataLive adl)
    {
        avatarInfo.Value = adl.Clone();
    }

    private void Awake()
    {
        var user = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser;
        // The lambdas tolerate a null connected user, giving null name, location and picture.
        var name = user.Translating(cu => cu?.ResolveDisplayName());
        var location = user.SubSettingReadonly(cu => cu?.Location, null);
        var picture = user.SubSettingReadonly(cu => cu?.PictureUrl, null);
        
        UserSettings.Instance.Scheme.Bind(OnColorSchemeChange);

        // Object layer and camera mask pair up so the preview camera draws only objects on the
        // menu avatar layer.
        gameObject.layer = Layers.MenuAvatarLayer;

        avatarCamera.cullingMask = Layers.MenuAvatarLayerCameraMask;

        RenderTexture = new RenderTexture(1024, 1024, 32, RenderTextureFormat.Default);
        var additionalCameraData = avatarCamera.transform.GetComponent<UniversalAdditionalCameraData>();
        avatarCamera.gameObject.AddComponent<CameraFogDisabler>();

        additionalCameraData.SetRenderer(2);
        
        var tForm = avatarCamera.transform;
        tForm.position += new Vector3(0, 0, 0);
        tForm.rotation = Quaternion.identity;
        tForm.localScale = Vector3.one;

        var av = new GameObject("AvatarTransform").transform;
        av.SetParent(transform);

        var go = new GameObject("AvatarRoot");

        avatarDisplay = go.AddComponent<AvatarDisplay>();
        avatarDisplay.transform.SetParent(av);
        avatarDisplay.gameObject.layer = gameObject.layer;
        // The last argument is a setting that the base scheduler re-evaluates every 0.5 to a
        // random value between 0.1 and 1.
        avatarDisplay.Setup(null, coPresence, avatarInfo, name, location, new PolledSetting<float>(Singletons.Scheduler().BaseScheduler, 0.5f,
            () => Rand.RandomF(0.1f, 1)));
        avatarDisplay.AvatarUploading.ChangedEvent += OnAvatarLoadedChangedEvent;
        avatarDisplay.TrackFakeStreamSurface(picture);

        var pointToIgnoreArroundSpin = transform.position;
        // Turns this object 180 degrees about its own up axis around its own position, so it faces
        // the other way without moving.
        transform.RotateAround(pointToIgnoreArroundSpin, transform.up, 180);

        var focusPoint = TypeConverters.ToFloat3(pointToIgnoreArroundSpin);
        
        // The camera focuses on this object's position, tilts by -0.9 radians and dollies by 1.9.
        cameraDataManager.AddStrategy(new ChangeFocusPoint() { newFocusPoint = focusPoint} );
        cameraDataManager.AddStrategy(new RotateAroundFocusCameraMovement
        {
          InclineRadians = -0.9f
        });
        
        cameraDataManager.AddStrategy(new DollyByDistanceCameraMovement { DeltaDistance = 1.9f } );

        avatar = av.gameObject;

        // Avatar and pedestal are lowered by the same half camera height, so they stay aligned
        // with each other.
        avatar.transform.position +=
            new Vector3(0, -CameraData.DEFAULT_CAMERAHEIGHT * 0.5f, 0);

        // Requires a child named tech_pedestal; Find returns null otherwise, and reading
        // gameObject then throws.
        techPedestal = transform.Find("tech_pedestal").gameObject;
        /* Make sure to inherit needed geometry components, otherwise they won't be captured by the preview camera */
        techPedestal.gameObject.layer = Layers.MenuAvatarLayer;
        var children = HelperFunctions.GetAllChildren(techPedestal.transform);
        for (var i = 0; i < children.Length; i++)
        {
            children[i].gameObject.layer = Layers.MenuAvatarLayer;
        }
        techPedestal.transform.position +=
            new Vector3(0, -CameraData.DEFAULT_CAMERAHEIGHT * 0.5f, 0);

        // Leaves the preview hidden until a caller hooks it.
        UnhookRealtimeAvatarDisplay();
    }

    private void OnColorSchemeChange(ColorScheme newvalue,
        ColorScheme oldvalue)
    {
        avatarCamera.clearFlags = CameraClearFlags.SolidColor;
        // Phones and unknown devices use the toggle-button active colour for the background; other
        // devices use the primary backing colour.
        if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
        {
            avatarCamera.backgroundColor = newvalue == ColorScheme.Light ? Singletons.UiPrefabLookup().GetColors(ElementColorType.ToggleButtonActive, ColorScheme.Light).normalColor :
                Singletons.UiPrefabLookup().GetColors(ElementColorType.ToggleButtonActive, ColorScheme.Dark).normalColor;
        }
        else
        {
            avatarCamera.backgroundColor = newvalue == ColorScheme.Light ? Singletons.UiPrefabLookup().GetColors(ElementColorType.PrimaryBacking, ColorScheme.Light).normalColor :
                Singletons.UiPrefabLookup().GetColors(ElementColorType.PrimaryBacking, ColorScheme.Dark).normalColor;
        }
    }

    private void OnAvatarLoadedChangedEvent(bool newvalue, bool oldvalue)
    {
        AvatarUploading.Value = newvalue;
    }

    private void OnDestroy()
    {
        // Frees the GPU texture created in Awake.
        RenderTexture?.ReleaseAndDestroy();

        avatarDisplay.AvatarUploading.ChangedEvent -= OnAvatarLoadedChangedEvent;
        UserSettings.Instance.Scheme.ChangedEvent -= OnColorSchemeChange;
    }

    public void SpinAroundAvatar(float delta)
    {
        var rs = new RotateAroundFocusCameraMovement()
        {
            AzimuthRadians = -Angle.DegreesToRadians(delta * 200)
        };
        cameraDataManager.AddStrategy(rs);
    }

    private void Update()
    {
        // Skips the pose and camera work while the camera is hidden or no avatar data is set.
        if (!avatarCamera.isActiveAndEnabled || avatarInfo.Value == null)
            return;

        // The pose is rebuilt every frame. Controllers sit at ±0.3·scale sideways, -0.9 +
        // 1.2·scale up and -0.4·scale deep, turned 180 degrees; at scale 1 the left one is at
        // (0.3, 0.3, -0.4).
        var localCoPres = new CoPresenceLive()
        {
            BodyRoot = new AvatarRootLive(
                new AvatarTransformLive(new Float3(0, 0, 0), new Float3(0, 0, 0)),
                new AvatarMovementState()
                {
                    State = "None"
                }),
            View = new AvatarTransformLive(new Float3(0,0,0), new Float3(0, 0, 0)),
            LeftCtrl = new AvatarControllerLive(new AvatarTransformLive(new Float3(0.3f * avatarInfo.Value.BodyScale, -0.9 + 1.2f * avatarInfo.Value.BodyScale, -0.4f * avatarInfo.Value.BodyScale),
                new Float3(0, 180, 0)), null),

            RightCtrl = new AvatarControllerLive(new AvatarTransformLive(new Float3(-0.3f * avatarInfo.Value.BodyScale, -0.9 + 1.2f * avatarInfo.Value.BodyScale, -0.4f * avatarInfo.Value.BodyScale),
                new Float3(0, 180, 0)), null)
        };
        coPresence.Value = localCoPres;

            // Camera strategies advance first, then the result is written to the preview camera.
            cameraDataManager.UpdateCamera(Time.deltaTime);
        cameraDataManager.ApplyToCamera(avatarCamera, transform, avatarCamera.transform);
    }

    public void HookRealtimeAvatarDisplay()
    {
        hookedDisplays.Set();
        avatarCamera.gameObject.SetActive(true);
        // Output goes to the texture rather than the screen.
        avatarCamera.targetTexture = RenderTexture;
        
        /* Need to force rendering the camera once manually because it will stay black otherwise */
        avatarCamera.Render();
        avatar.SetActive(true);
        techPedestal.SetActive(true);
    }

    public void UnhookRealtimeAvatarDisplay()
    {
        hookedDisplays.Unset();
        // Hides only when the last outstanding hook has been released.
        if (!hookedDisplays.IsSet)
        {
            avatarCamera.gameObject.SetActive(false);
            avatarCamera.targetTexture = null;
            avatar.SetActive(false);
            techPedestal.SetActive(false);
        }
    }
}
