using System.Collections.Generic;
using System.Linq;
using _Level_Of_Detail;
using Assets.Scripts;
using Velletra.Base.ProcessSys;
using Velletra.EngineConnector;
using UnityEngine;

/// <summary>
/// Service locator for the app-wide controllers. The spawned controllers are found once their
/// prefabs exist (ControllerSpawner calls InitIndependentSingletons, then InitSingletons); plain
/// services are created on first use. A cached object that was destroyed is looked up again, and
/// kept while no live one replaces it.
/// </summary>
public static class Singletons
{
    private static DeviceInitManager deviceInitManager;
    private static IUnityScheduler scheduler;
    private static GlobalDataContainer globalDataContainer;

    private static UiPrefabLookup uiPrefabLookup;
    private static WellKnownAssets wellKnownAssets;
    private static WellKnownBoardAssets wellKnownBoardAssets;
    private static GlobalSoundsPlayer globalSoundPlayer;

    private static DateChecker dateChecker;
    private static SessionController sessionController;
    private static EnvironmentController environmentController;
    private static CoPresenceSender coPresenceSender;
    private static GameObject coPresenceAppearanceController;
    private static BoardRenderingController renderingController;
    private static SessionSelectionController sessionSelectionController;
    private static Transform objectImportHolder;
    private static UnityLogger unityLogger;
    private static SessionObjectTracker sessionObjectTracker;
    private static WrappedDictationHandler wrappedDictationHandler;
    private static IDictationWrapper voiceDetector;
    private static ReconnectionHandler reconnectionHandler;
    private static ModifyAvatarRealTimeDisplayRenderer avatarRealTimeDisplayHelper;
    private static MutedMessageDisplayer mutedMessageDisplayer;
    private static ApplicationStreamService applicationStreamService;
    private static ScreenshotCameraHandler screenshotCameraHandler;
    private static LocalGifPlayer localGifPlayer;
    private static PostProcessingManager postProcessingManager;
    private static CameraSingleCapturer thumbnailCapturer;
    private static LODController lodController;
    private static ScreenDisplayInformation screenDisplayInformation;
    private static Transform boardsCenter;

    private static NotifyController notifyController;
    private static ActiveCameraTracker activeCameraTracker;
    private static ModelLoaderSystem modelLoaderSystem;
    private static ModelConverterSystem modelConverterSystem;

    private static ControllerContextAccessor desktopScenePointerContext;
    private static ControllerContextAccessor desktopUIPointerContext;
    private static ControllerContextAccessor leftControllerContext;
    private static ControllerContextAccessor rightControllerContext;

    /// <summary>
    /// Resolves what the independent prefabs (asset lookups, sound player) hold; they are spawned
    /// before the device and the global controllers.
    /// </summary>
    public static void InitIndependentSingletons()
    {
        uiPrefabLookup = Find<UiPrefabLookup>();
        wellKnownAssets = Find<WellKnownAssets>();
        wellKnownBoardAssets = Find<WellKnownBoardAssets>();
        globalSoundPlayer = Find<GlobalSoundsPlayer>();
        GlobalDataContainer();
        Scheduler();
    }

    /// <summary>
    /// Resolves the spawned global controllers and creates the services that follow them. Runs
    /// after every global prefab is instantiated (their Awake has run, their Start has not).
    /// </summary>
    public static void InitSingletons()
    {
        dateChecker = Find<DateChecker>();
        sessionController = Find<SessionController>();
        environmentController = Find<EnvironmentController>();
        coPresenceSender = Find<CoPresenceSender>();
        coPresenceAppearanceController = GameObject.Find("CoPresenceAppearanceController");
        renderingController = Find<BoardRenderingController>();
        sessionSelectionController = Find<SessionSelectionController>();
        // The holder is spawned inactive, which GameObject.Find does not see.
        objectImportHolder = Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.parent == null && t.name == "ObjectImportHolder");
        unityLogger = Find<UnityLogger>();
        sessionObjectTracker = Find<SessionObjectTracker>();
        wrappedDictationHandler = Find<WrappedDictationHandler>();
        reconnectionHandler = Find<ReconnectionHandler>();
        avatarRealTimeDisplayHelper = Find<ModifyAvatarRealTimeDisplayRenderer>();
        mutedMessageDisplayer = Find<MutedMessageDisplayer>();
        applicationStreamService = Find<ApplicationStreamService>();
        screenshotCameraHandler = Find<ScreenshotCameraHandler>();
        localGifPlayer = Find<LocalGifPlayer>();
        postProcessingManager = Find<PostProcessingManager>();
        thumbnailCapturer = Find<CameraSingleCapturer>();
        lodController = Find<LODController>();
        screenDisplayInformation = Find<ScreenDisplayInformation>();

        // The dictation wrapper for this device sits on the dictation handler, which sets it up in
        // its Start.
        if (wrappedDictationHandler != null)
            voiceDetector = DeviceBasedInterfaceProvider.AttachDictationWrapper(wrappedDictationHandler.gameObject);

        NotifyController();
    }

    private static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>(true);
    }

    /// <summary>
    /// Returns the cached object, or looks it up again when it is missing or destroyed. A destroyed
    /// object with no live replacement stays cached, so teardown code (OnDestroy at quit) can still
    /// unhook from it, as a held reference in Unity allows.
    /// </summary>
    private static T Resolve<T>(ref T cache) where T : Object
    {
        if (cache == null)
            cache = Find<T>() ?? cache;
        return cache;
    }

    /// <summary>
    /// Returns the object with the given name, creating it (kept across scene loads) when absent.
    /// </summary>
    private static GameObject FindOrCreate(string name)
    {
        var go = GameObject.Find(name);
        if (go == null)
        {
            go = new GameObject(name);
            Object.DontDestroyOnLoad(go);
        }
        return go;
    }

    public static DeviceInitManager DeviceInitManager() => Resolve(ref deviceInitManager);

    public static IUnityScheduler Scheduler()
    {
        if (scheduler as Object == null)
            scheduler = DeviceBasedInterfaceProvider.AttachScheduler(FindOrCreate("UnityScheduler"));
        return scheduler;
    }

    public static GlobalDataContainer GlobalDataContainer()
    {
        if (Resolve(ref globalDataContainer) == null)
            globalDataContainer = FindOrCreate("GlobalDataContainer").AddComponent<GlobalDataContainer>();
        return globalDataContainer;
    }

    public static UiPrefabLookup UiPrefabLookup() => Resolve(ref uiPrefabLookup);
    public static WellKnownAssets WellKnownAssets() => Resolve(ref wellKnownAssets);
    public static WellKnownBoardAssets WellKnownBoardAssets() => Resolve(ref wellKnownBoardAssets);
    public static GlobalSoundsPlayer GlobalSoundPlayer() => Resolve(ref globalSoundPlayer);

    public static DateChecker DateChecker() => Resolve(ref dateChecker);
    public static SessionController SessionController() => Resolve(ref sessionController);
    public static EnvironmentController EnvironmentController() => Resolve(ref environmentController);
    public static CoPresenceSender CoPresenceSender() => Resolve(ref coPresenceSender);
    /// <summary>
    /// Renders board content into the boards' textures.
    /// </summary>
    public static BoardRenderingController RenderingController() => Resolve(ref renderingController);
    public static SessionSelectionController SessionSelectionController() => Resolve(ref sessionSelectionController);
    public static UnityLogger UnityLogger() => Resolve(ref unityLogger);
    public static SessionObjectTracker SessionObjectTracker() => Resolve(ref sessionObjectTracker);
    public static WrappedDictationHandler WrappedDictationHandler() => Resolve(ref wrappedDictationHandler);
    public static ReconnectionHandler ReconnectionHandler() => Resolve(ref reconnectionHandler);
    /// <summary>
    /// The live preview of the local user's avatar shown in the avatar menus.
    /// </summary>
    public static ModifyAvatarRealTimeDisplayRenderer AvatarRealTimeDisplayHelper() => Resolve(ref avatarRealTimeDisplayHelper);
    public static MutedMessageDisplayer MutedMessageDisplayer() => Resolve(ref mutedMessageDisplayer);
    public static ApplicationStreamService ApplicationStreamService() => Resolve(ref applicationStreamService);
    public static ScreenshotCameraHandler ScreenshotCameraHandler() => Resolve(ref screenshotCameraHandler);
    public static LocalGifPlayer LocalGifPlayer() => Resolve(ref localGifPlayer);
    public static PostProcessingManager PostProcessingManager() => Resolve(ref postProcessingManager);
    /// <summary>
    /// Captures space thumbnails from a camera pose.
    /// </summary>
    public static CameraSingleCapturer ThumbnailCapturer() => Resolve(ref thumbnailCapturer);
    public static LODController LODController() => Resolve(ref lodController);
    public static ScreenDisplayInformation ScreenDisplayInformation() => Resolve(ref screenDisplayInformation);

    /// <summary>
    /// The spawned CoPresenceAppearanceController object; its behaviours are read with GetComponent.
    /// </summary>
    public static GameObject CoPresenceAppearanceController()
    {
        if (coPresenceAppearanceController == null)
            coPresenceAppearanceController = GameObject.Find("CoPresenceAppearanceController");
        return coPresenceAppearanceController;
    }

    /// <summary>
    /// Parent under which imported models are built before they are placed. The spawned holder is
    /// inactive, so a model being built is neither drawn nor hit by the pointer where it stands
    /// meanwhile; without a spawner one is found or created by name, active.
    /// </summary>
    public static Transform ObjectImportHolder()
    {
        if (objectImportHolder == null)
            objectImportHolder = FindOrCreate("ObjectImportHolder").transform;
        return objectImportHolder;
    }

    /// <summary>
    /// Common root of the room's boards and annotations, at the world origin.
    /// </summary>
    public static Transform BoardsCenter()
    {
        if (boardsCenter == null)
            boardsCenter = FindOrCreate("BoardsCenter").transform;
        return boardsCenter;
    }

    public static IDictationWrapper VoiceDetector()
    {
        if (voiceDetector == null && WrappedDictationHandler() != null)
            voiceDetector = DeviceBasedInterfaceProvider.AttachDictationWrapper(wrappedDictationHandler.gameObject);
        return voiceDetector;
    }

    public static NotifyController NotifyController() => notifyController ??= new NotifyController();

    /// <summary>
    /// Created on first use, once the device (and its spectator) exists.
    /// </summary>
    public static ActiveCameraTracker ActiveCameraTracker() => activeCameraTracker ??= new ActiveCameraTracker();

    public static ModelLoaderSystem ModelLoaderSystem() =>
        modelLoaderSystem ??= new ModelLoaderSystem(new ProcessPipeline<GameObject>(2, true, "ModelLoaderSystem"));

    public static ModelConverterSystem ModelConverterSystem() => modelConverterSystem ??= new ModelConverterSystem();

    // ---- Device parts ----

    public static Transform EyePosition() => DeviceInitManager()?.Device?.EyePosition;

    public static Transform CameraRigTransform() => DeviceInitManager()?.Device?.CameraRig;

    /// <summary>
    /// The camera of the screen view (the spectator), or null on devices without a screen.
    /// </summary>
    public static Camera CurrentScreenViewCamera => DeviceInitManager()?.Device?.Spectator?.mainCamera;

    // ---- Display spaces and contexts ----

    /// <summary>
    /// Root of the screen display space: the screen's controller (mouse or touch), whose data and
    /// placers the keyboard's context shares with it; null on devices without a screen.
    /// </summary>
    public static GameObject ScreenContext() => DisplaySpaceRoot(DeviceInitManager()?.Device?.DesktopCtrl?.transform);

    /// <summary>
    /// Root of the spatial display space (the camera rig); null when there is no rig.
    /// </summary>
    public static GameObject SpatialContext() => DisplaySpaceRoot(DeviceInitManager()?.Device?.CameraRig);

    private static GameObject DisplaySpaceRoot(Component root)
    {
        if (root == null)
            return null;
        // Every display space carries the container its contexts share.
        if (root.GetComponent<DisplaySpaceDataContainer>() == null)
            root.gameObject.AddComponent<DisplaySpaceDataContainer>();
        return root.gameObject;
    }

    /// <summary>
    /// The scene-interaction context of the screen controller (mouse or touch).
    /// </summary>
    public static IContextAccessor DesktopScenePointerContext() =>
        DesktopContext(ref desktopScenePointerContext, "SceneInteractionContext");

    /// <summary>
    /// The UI-interaction context of the screen controller (mouse or touch).
    /// </summary>
    public static IContextAccessor DesktopUIPointerContext() =>
        DesktopContext(ref desktopUIPointerContext, "UIInteractionContext");

    public static IContextAccessor ScreenContextAccessor => DesktopUIPointerContext();

    /// <summary>
    /// The screen controller's contexts are the ones MouseCtrlSetup/TouchCtrlSetup build: the
    /// screen display space, the controller object and one named child; null until that child
    /// exists.
    /// </summary>
    private static IContextAccessor DesktopContext(ref ControllerContextAccessor cache, string subContextName)
    {
        var ctrl = DeviceInitManager()?.Device?.DesktopCtrl;
        if (ctrl == null)
            return null;
        var sub = ctrl.transform.Find(subContextName);
        if (sub == null)
            return null;
        var context = new ControllerContextAccessor(ScreenContext(), ctrl, sub.gameObject, false);
        if (!context.Equals(cache))
            cache = context;
        return cache;
    }

    public static IContextAccessor LeftControllerContext() =>
        HandContext(ref leftControllerContext, DeviceInitManager()?.Device?.LeftController);

    public static IContextAccessor RightControllerContext() =>
        HandContext(ref rightControllerContext, DeviceInitManager()?.Device?.RightController);

    /// <summary>
    /// A hand's context exists once ControllerSetupHandler has built its interactors (a
    /// ControllerRoot under the hand object) and while the hand is active.
    /// </summary>
    private static IContextAccessor HandContext(ref ControllerContextAccessor cache, GameObject hand)
    {
        if (hand == null || !hand.activeInHierarchy || hand.GetComponentInChildren<ControllerRoot>(true) == null)
            return null;
        var context = new ControllerContextAccessor(SpatialContext(), hand, null, true);
        if (!context.Equals(cache))
            cache = context;
        return cache;
    }

    /// <summary>
    /// One spatial context, left hand first; null when no hand is set up.
    /// </summary>
    public static IContextAccessor GetOneSpatialContext() => LeftControllerContext() ?? RightControllerContext();

    /// <summary>
    /// One context per display space in use: the screen UI context and one spatial context.
    /// </summary>
    public static List<IContextAccessor> GetOneContextForEachDisplaySpace()
    {
        var contexts = new List<IContextAccessor>();
        var screen = DesktopUIPointerContext();
        if (screen != null)
            contexts.Add(screen);
        var spatial = GetOneSpatialContext();
        if (spatial != null)
            contexts.Add(spatial);
        return contexts;
    }

    /// <summary>
    /// Every context that shares the display space of the given one: both screen contexts for a
    /// desktop context, both hands for a VR context.
    /// </summary>
    public static List<IContextAccessor> GetAllContextsForDisplaySpace(IContextAccessor context)
    {
        var contexts = context != null && context.IsVr()
            ? new[] { LeftControllerContext(), RightControllerContext() }
            : new[] { DesktopScenePointerContext(), DesktopUIPointerContext() };
        return contexts.Where(c => c != null).ToList();
    }

    /// <summary>
    /// The contexts that can interact with UI: the screen UI context and each hand.
    /// </summary>
    public static List<IContextAccessor> GetAvailableUIContexts()
    {
        return new[] { DesktopUIPointerContext(), LeftControllerContext(), RightControllerContext() }
            .Where(c => c != null).ToList();
    }
}
