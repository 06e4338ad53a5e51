/*
 * Runs one room session for a Unity scene and tears it down again. Start builds the RTC context
 * from the saved audio device choices and keeps those settings and the context in step.
 * StartupConnection then creates a RoomSystem, attaches the connection handlers and registers this
 * object as the lifecycle hook. When the journal arrives, Handle_JournalLoaded records the session
 * id and name, runs the queued enter actions and sets up the object-creation controllers.
 * RestartSession, a server SessionEnded message, leaving and the quit request all tear down
 * through DisconnectAndClear. RoomSystemSetting is the shared state: most other properties read
 * through it and return null while no room system exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using static AlertMessage;
using Assets.SceneControllers.Scripts;
using Assets.Scripts;
using Assets.Scripts.HoloScript;
using B83.Win32;
using Velletra.Base.Core;
using Velletra.Base.Graphics;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Logger;
using Velletra.EngineConnector;
using Velletra.HoloScript.Environment;
using Velletra.LiveRoomSystem;
using Velletra.PropertyImplementations;
using Velletra.RtcCommon;
using Velletra.UI.Content;
using Google.Protobuf.WellKnownTypes;
using Melrirex.Utility;
using UnityEngine;

public class SessionController : MonoBehaviour, IRoomSystemLifecycleHook
{
    /// <summary>
    /// Exposed as read-only. Only this class writes it, by casting back to
    /// Setting&lt;RoomSystem&gt; in StartupConnection and DisconnectAndClear. Its value is null
    /// between sessions.
    /// </summary>
    public IReadonlySetting<RoomSystem> RoomSystemSetting { get; private set; } = new Setting<RoomSystem>(null);
    public RoomSystem RoomSystem => RoomSystemSetting.Value;
    private RoomPropertiesManager roomPropertiesManager;

    private readonly TransientCommVisualizer handleUserComm = new TransientCommVisualizer();

    public Assets.Scripts.ConnectedUsersController UsersController { get; private set; } = new Assets.Scripts.ConnectedUsersController();

    public Velletra.Comm.LiveJournal.LiveJournal LiveJournal => RoomSystem?.LiveJournal;

    public UndoRedoStack UndoRedoStack => RoomSystem?.UndoRedoStack;
    /// <summary>
    /// Maps RoomSystemSetting through the lambda, which gives null when no room system is set.
    /// </summary>
    public IReadonlySetting<UndoRedoStack> UndoRedoStackSetting =>
        RoomSystemSetting.Translating(rs => rs?.UndoRedoStack);


    public CreateObjectController CreateObjectController { get; private set; }
    public Draw3DLineController Draw3DLineController { get; private set; }
    public TranslationRequestor TranslationRequestor { get; private set; }

    /// <summary>
    /// True before Start has built the context, after a quit has cleared it, or when its system is
    /// missing or is the RtcSystemUnavailable type.
    /// </summary>
    public bool MediaContextUnavailable =>
        rtcContext == null || rtcContext.RtcSystem == null || rtcContext.RtcSystem is RtcSystemUnavailable;

    private iOSCameraResourceManager iosCamResourceManager { get; } = new iOSCameraResourceManager();

    /// <summary>
    /// Null both when there is no room system and when its Comm is not a SessionCommunication.
    /// GetConn returns the Comm without that cast.
    /// </summary>
    public SessionCommunication conn => RoomSystem?.Comm as SessionCommunication;
    public PropertySetManager PropertiesSystem => RoomSystem?.PropertiesRoot;

    public ISessionCommunication GetConn() { return RoomSystem?.Comm; }

    /// <summary>
    /// Filled from the connected room in Handle_JournalLoaded and reset to null in ShutdownSession.
    /// </summary>
    public IReadonlySetting<string> SessionId = new Setting<string>();
    public IReadonlySetting<string> SessionName = new Setting<string>();

    public IRtcContext RtcContext => rtcContext;

    /// <summary>
    /// Created in Start from the user's default room mute. Each change, and each newly reported
    /// local user, pushes this value onto the local user's RTC mute state.
    /// </summary>
    public ISetting<bool> PermanentMutedState;

    /// <summary>
    /// Static and assignable. StartupConnection hands whatever it holds at that moment to the new
    /// RoomSystem.
    /// </summary>
    public static Func<ISessionWebsocketRaw> WebSocketFactory = () =>
        new SessionWebsocket(Singletons.Scheduler().BaseScheduler);

    /// <summary>
    /// Gives Unknown when the connection, the local user setting or its User is missing. Otherwise
    /// it gives the server-assigned permission.
    /// </summary>
    public SessionUser.PermissionLevel UserPermissionLevel =>
        conn == null || conn.LocalCommUser == null || conn.LocalCommUser.Value.User == null
            ? SessionUser.PermissionLevel.Unknown
            : conn.LocalCommUser.Value.User.permission;

    public string LocalUserId => conn?.LocalCommUser?.Value?.User?.Id;

    public string LocalUserConnId => conn?.LocalCommUser?.Value?.User?.ConnectionId;

    /// <summary>
    /// Written only by HandleLocalUserEntryState, with null included.
    /// </summary>
    public IReadonlySetting<ISessionCommunicationLocalUser> LocalCommUser = new Setting<ISessionCommunicationLocalUser>();
    private IRtcContext rtcContext;

    void Start()
    {
        Singletons.DateChecker().CheckDate();

        PermanentMutedState = new Setting<bool>(UserSettings.Instance.DefaultRoomMute.Value);
        PermanentMutedState.ChangedEvent += PermanentMutedStateOnChangedEvent;

        var deviceInitMan = Singletons.DeviceInitManager();
        var rtcSystem     = deviceInitMan.Device.RtcSystem;
        RtcInputSource startAudioInputDevice = null;
        RtcOutputSink startAudioOutputDevice = null;
        // If the saved JSON fails to parse, the source stays null and null is passed to
        // Initialize. The warning states that the default device is then used.
        try
        {
            startAudioInputDevice = RtcInputSource.FromJson(UserSettings.Instance.AudioInputDeviceSelection.Value);
        }
        catch (Exception)
        {
            DebugOutput.Warning("Failed to interpret last saved audio input. Will revert to default.");
        }

        try
        {
            startAudioOutputDevice = RtcOutputSink.FromJson(UserSettings.Instance.AudioOutputDeviceSelection.Value);
        }
        catch (Exception)
        {
            DebugOutput.Warning("Failed to interpret last saved audio output. Will revert to default.");
        }

        rtcContext = new RtcContext(rtcSystem, Singletons.Scheduler().BaseScheduler);
        rtcContext.Initialize(startAudioInputDevice,
            startAudioOutputDevice,
            null, RtcModeEnum.Secondary, RtcModeEnum.Secondary);
        // When the context switches device, the new choice is saved as JSON on the main thread.
        // The log line runs on whichever thread raised the event.
        rtcContext.CurrentAudioInputSource.ChangedEvent += (n, o) =>
        {
            Singletons.Scheduler().ExecInMainThread(() =>
            {
                UserSettings.Instance.AudioInputDeviceSelection.Value = rtcContext.CurrentAudioInputSource.Value?.ToJson();
            });
            DebugOutput.Log($"RTC Input Source is now '{rtcContext.CurrentAudioInputSource.Value?.ToJson()}'.");
        };
        rtcContext.CurrentAudioOutputSink.ChangedEvent += (n, o) =>
        {
            Singletons.Scheduler().ExecInMainThread(() =>
            {
                UserSettings.Instance.AudioOutputDeviceSelection.Value = rtcContext.CurrentAudioOutputSink.Value?.ToJson();
            });
            DebugOutput.Log($"RTC Output Sink is now '{rtcContext.CurrentAudioOutputSink.Value?.ToJson()}'.");
        };
        // The reverse direction: changes to the saved selections are applied to the context.
        // OnApplicationQuit removes these two subscriptions.
        UserSettings.Instance.AudioInputDeviceSelection.ChangedEvent += AudioInputDeviceSelectionOnChangedEvent;
        UserSettings.Instance.AudioOutputDeviceSelection.ChangedEvent += AudioOutputDeviceSelectionOnChangedEvent;
        // Frames are handed to ShowVideoFrame on the main thread, because it creates and updates
        // Unity textures.
        rtcContext.Events.ReportVideoStreamImageEvent += (connectionId, frame, image) =>
            Singletons.Scheduler().ExecInMainThread(() => ShowVideoFrame(connectionId, frame, image), nameof(ShowVideoFrame));

        // Lets ApplicationOnWantsToQuit cancel the first quit request until the session and RTC
        // are shut down.
        Application.wantsToQuit += ApplicationOnWantsToQuit;
    }

    public void StartupConnection()
    {
        // Logs the local user id three seconds later, once the connection may have delivered it.
        Singletons.Scheduler().ExecInMainThreadAfterDelay(3, () => { Debug.Log(LocalUserId); }, "StartupConnection");
        // Set on every startup, restarts included. Next a new RoomSystem replaces the setting's
        // value. Most Load options are off, and live properties are Configurable only in developer
        // builds and OverridableForJournal otherwise.
        LastRoomJoinTime = DateTime.UtcNow;

        (RoomSystemSetting as Setting<RoomSystem>).Value = new RoomSystem(rtcContext,
            new RoomSystemEnvironment
            {
                Scheduler                = Singletons.Scheduler().BaseScheduler,
                TriggerFactory           = new UnityTriggerFactory(),
                RayTest                  = new UnityRayTestingScriptSystem(),
                NotifySystem             = Singletons.NotifyController().Notify,
                NetworkRequestImpl       = DeviceBasedInterfaceProvider.GetNetworkRequestImplementation(),
                LinkFollower             = new LinkFollower(),
                UiConnector              = new ScriptUiConnector(),
                PolicyEvaluator          = Singletons.NotifyController().PolicyEvaluator,
                RolesMaintainer          = Singletons.NotifyController().Notify.ContextualRoles,
                LoadingStatus            = new SessionLoadingStatus(Singletons.GlobalDataContainer().Get<RoomLoadingData>(), Singletons.Scheduler().BaseScheduler),
                DebugVisualizer          = new ScriptDebugVisualizer(() => PropertiesSystem),

                ServerContentManager = ServerContentSystem.Instance.ContentManager,
            },
            new RoomSystemOptions
            {
                CopresenceToProperties         = true,
                LoadObjectsChats               = false,
                LoadObjectsArTrackers          = false,
                LoadContentObjectsScripts      = false,
                LoadContentObjects2DContent    = false,
                LoadContentObjectsHoloContent  = false,
                LoadContentObjectsMetadata     = false,
                LoadContentAssetsMetadata      = false,
                LoadContentAssetsTextures      = false,
                TranslationLanguage            = Singletons.NotifyController().TranslationLanguage,
                LivePropertiesPermissiveness   = AppInfo.DeveloperEnvironmentBuild
                    ? ResponseLivePropertyCapabilities.Types.V1.Types.LivePropertyCapabilityEnum.Configurable
                    : ResponseLivePropertyCapabilities.Types.V1.Types.LivePropertyCapabilityEnum.OverridableForJournal,
                AudioLevelsMemory              = UserSettings.Instance.AudioLevelsMemory,
            },
            WebSocketFactory,
            new JournalRequestInfo());

        // When export is enabled, every property under the root is streamed to a file in the
        // program data Logs folder. The file name is prop_ followed by the start time in
        // yyyyMMdd_HHmmss form.
        if (SystemSettings.EnablePropertyLogExport)
        {
            var logFilePath = Path.Combine(CollabPaths.ProgramDataPath, "Logs");

            FileHelpers.EnsureDirectoryExists(logFilePath);

            var startDateTime = DateTimeCache.Now.ToString("yyyyMMdd_HHmmss");

            new PropertyStreamLogger(Path.Combine(logFilePath, $"prop_{startDateTime}.txt"))
                .HookAllProperties(RoomSystem.PropertiesRoot);
        }
        RoomSystemSetting.Value.ScriptSys.DebugMessages.BindWriterTo(new DebugOutputMessageWriter());

        // Registers this object as the lifecycle hook. Its OnLocalUserInfo and OnJournalReceived
        // members forward to HandleLocalUserEntryState and Handle_JournalLoaded.
        RoomSystemSetting.Value.RegisterLifecycleHook(this);

        UsersController.Initialize(conn);

        iosCamResourceManager.Setup();

        // Created here and again in Handle_JournalLoaded. Setup is called on them only in the
        // journal path.
        CreateObjectController = new CreateObjectController();
        Draw3DLineController = new Draw3DLineController();
        TranslationRequestor = new TranslationRequestor(RoomSystem.TranslationSystem);

        roomMenuInitializer = new RoomMenuInitializer();

        // A close chooses between restarting and leaving, generic messages become dialogs or
        // errors, and transient events reach the visualizer.
        conn.ClosedEvent += Comm_ClosedEvent;
        conn.TransientEvent += handleUserComm.HandleTransientEvent;
        conn.GenericMessageEvent += HandleGenericMessage;
        conn.ErrorEvent += RecvError;
        conn.SocketDeadEvent += HandleSocketDeath;

        Singletons.GlobalDataContainer().Get<ArModeHandler>().SetupArHandlers();

        // Runs after the handlers are attached, so events raised while connecting reach them.
        DoInitializeConnection();

        Singletons.ReconnectionHandler().Initialize();

        // Both drag-and-drop hooks are set up on each startup. DisconnectAndClear unsubscribes
        // both handlers but uninstalls only the first hook.
        UnityDragAndDropHook.InstallHook();
        UnityDragAndDropHook.OnDroppedFiles += DragDropFileExecutor.DragAndDropFile;

        UniDragAndDrop.Initialize();
        UniDragAndDrop.onDragAndDropFilePath += DragDropFileExecutor.DragDropSingleFile;
    }

    /// <summary>
    /// A close marked ShouldReconnect restarts in place. Otherwise the room id is read before
    /// ExitSession so that Retry can rejoin the same room. A null reason shows as empty text, and
    /// screen and spatial dialogs may both appear.
    /// </summary>
    private void Comm_ClosedEvent(SessionClosedEventArgs obj)
    {
        if (obj.ShouldReconnect)
        {
            RestartSession();
            return;
        }

        var roomId = UserSettings.Instance.SessionId.Value;

        Singletons.SessionSelectionController().ExitSession();

        var errorStringMessage = obj.Reason ?? "";

        if (DeviceInfo.Info.HasScreen)
            DialogHelper.CreateFor.Screen.Failure("roomJoinFail", "Error", $"Unable to join space. {errorStringMessage}", "Retry",
                () =>
                {
                    Singletons.SessionSelectionController().JoinRoom(roomId);
                });

        if (DeviceInfo.Info.HasSpatial)
            DialogHelper.CreateFor.Spatial.Failure("roomJoinFail", "Error", $"Unable to join space. {errorStringMessage}", "Retry",
                () => { Singletons.SessionSelectionController().JoinRoom(roomId); });
    }

    /// <summary>
    /// Parses the new JSON and asks the context to switch. Both callbacks only log the outcome.
    /// </summary>
    private void AudioOutputDeviceSelectionOnChangedEvent(string newValue, string oldValue)
    {
        RtcContext.ChangeAudioOutputDevice(RtcOutputSink.FromJson(newValue),
            s => Debug.Log("Changed output device to: " + s),
            err => DebugOutput.Log("Failed to change output device: " + err)
        );
    }

    private void AudioInputDeviceSelectionOnChangedEvent(string newValue, string oldValue)
    {
        RtcContext.ChangeAudioInputDevice(RtcInputSource.FromJson(newValue),
            s => Debug.Log("Changed input device to: " + s),
            err => DebugOutput.Log("Failed to change input device: " + err)
        );
    }

    /// <summary>
    /// Writes only when the whole chain exists. Before a local user is known, the value waits in
    /// PermanentMutedState and HandleLocalUserEntryState applies it later.
    /// </summary>
    private void PermanentMutedStateOnChangedEvent(bool newvalue, bool oldvalue)
    {
        if (conn?.LocalCommUser?.Value?.Rtc?.Muted != null)
            conn.LocalCommUser.Value.Rtc.Muted.Value = newvalue;
    }

    /// <summary>
    /// Every message is logged first. Error is reported, Warning shows an OK dialog on each
    /// available display, and SessionEnded is reported before leaving for the selection menu. Any
    /// other category is only logged.
    /// </summary>
    private void HandleGenericMessage(GenericMessage.Types.V1.Types.Category cat, string msg)
    {
        DebugOutput.Out("log", $"Server {cat} Message: {msg}");
        switch (cat)
        {
            case GenericMessage.Types.V1.Types.Category.Error:
                ErrorHandler.HandleErrorMessage(ErrorHandler.Severity.Error, $"Server: {msg}", false);
                break;
            case GenericMessage.Types.V1.Types.Category.Warning:
                if (DeviceInfo.Info.HasScreen)
                    DialogHelper.CreateFor.Screen.OkMessage("serverMsg", "Server Message", msg);

                if (DeviceInfo.Info.HasSpatial) 
                    DialogHelper.CreateFor.Spatial.OkMessage("serverMsg", "Server Message", msg);
                break;
            case GenericMessage.Types.V1.Types.Category.SessionEnded:
                ErrorHandler.HandleErrorMessage(ErrorHandler.Severity.Error, $"Server: {msg}", false);
                LocalUserLeaveSession();
                break;
        }
    }

    /// <summary>
    /// Disposes the old video binding first, so a previous user's source stops driving RTC video
    /// input.
    /// </summary>
    private void HandleLocalUserEntryState(ISessionCommunicationLocalUser newValue, ISessionCommunicationLocalUser oldValue)
    {
        activeCamBnd?.Dispose();

        if (newValue != null)
        {
            // The same value is passed as both new and old, since the method only reads the new
            // one.
            PermanentMutedStateOnChangedEvent(PermanentMutedState.Value, PermanentMutedState.Value);
            // The user's active video (their camera, or the stream they present) is what RTC sends.
            activeCamBnd = newValue.ActiveVideoSource.Bind(source => rtcContext?.ChangeVideoInputDevice(source,
                s => DebugOutput.Log("Changed video input to: " + s),
                err => DebugOutput.Log("Failed to change video input: " + err)));
        }

        (LocalCommUser as Setting<ISessionCommunicationLocalUser>).Value = newValue;
    }

    /// <summary>
    /// The URI is built only to check the server string; the endpoint itself is what gets passed
    /// on. On failure it returns after the warning, so no connection is attempted.
    /// </summary>
    private void DoInitializeConnection()
    {
        var endpoint = UserSettings.Instance.ApiEndpoint;
        if (!Uri.TryCreate($"https://{endpoint.Server}/", UriKind.Absolute, out var uri))
        {
            DebugOutput.Warning($"Invalid server: '{UserSettings.Instance.ServerHostname.Value}'.");
            return;
        }

        RoomSystem.InitializeConnection(
            endpoint,
            UserSettings.Instance.SessionId.Value
        );
    }

    /// <summary>
    /// Full teardown followed by a fresh RoomSystem. This is also the path taken for a close marked
    /// ShouldReconnect.
    /// </summary>
    public void RestartSession()
    {
        DisconnectAndClear();
        StartupConnection();
    }

    private void HandleSocketDeath()
    {
    }

    public event Action SessionExit;

    /// <summary>
    /// Skips everything when there is no connection. Session objects are shut down first, then exit
    /// listeners and queued exit actions run, and finally the room system is shut down and the
    /// setting nulled.
    /// </summary>
    void DisconnectAndClear()
    {
        if (conn != null)
        {
            if (SessionRecieved)
                ShutdownSession();

            SessionRecieved = false;

            UsersController.Shutdown();

            iosCamResourceManager.Shutdown();
            SessionExit?.Invoke();
            TranslationRequestor?.Shutdown();
            // Each queued action runs once per session end, and the list is then cleared.
            // Registrations must be made again for the next session.
            OnSessionExit.ForEach(action =>
            {
                action();
            });
            OnSessionExit.Clear();

            Resources.UnloadUnusedAssets();

            Singletons.GlobalDataContainer().Get<ArModeHandler>().ShutdownArHandlers();

            RoomSystem?.Shutdown();
            (RoomSystemSetting as Setting<RoomSystem>).Value = null;

            UnityDragAndDropHook.OnDroppedFiles -= DragDropFileExecutor.DragAndDropFile;
            UnityDragAndDropHook.UninstallHook();

            UniDragAndDrop.onDragAndDropFilePath -= DragDropFileExecutor.DragDropSingleFile;
        }
    }

    /// <summary>
    /// Reached only when SessionRecieved is true, which Handle_JournalLoaded sets after creating
    /// both controllers. That is why the controllers are not null-checked here.
    /// </summary>
    void ShutdownSession()
    {
        roomPropertiesManager?.Dispose();
        Destroy(roomPropertiesManager?.gameObject);
        roomPropertiesManager = null;

        roomMenuInitializer?.Dispose();
        Singletons.SessionObjectTracker().ClearSessionObjects();

        CreateObjectController.Shutdown();
        Draw3DLineController.Shutdown();

        (SessionId as Setting<string>).Value = null;
        (SessionName as Setting<string>).Value = null;
    }

    /// <summary>
    /// The first request with a live context tears down, clears rtcContext, schedules a quit 0.1
    /// seconds later and cancels itself. The scheduled Application.Quit then finds rtcContext null
    /// and gets true.
    /// </summary>
    bool ApplicationOnWantsToQuit()
    {
        if (rtcContext != null)
        {
            DisconnectAndClear();
            rtcContext.Shutdown();
            rtcContext = null;

            StartCoroutine(QuitInABit());

            return false;
        }

        return true;
    }

    private IEnumerator QuitInABit()
    {
        yield return new WaitForSeconds(.1f);
        Application.Quit();
    }

    /// <summary>
    /// Detaches the saved-selection handlers that Start attached.
    /// </summary>
    void OnApplicationQuit()
    {
        UserSettings.Instance.AudioInputDeviceSelection.ChangedEvent -= AudioInputDeviceSelectionOnChangedEvent;
        UserSettings.Instance.AudioOutputDeviceSelection.ChangedEvent -= AudioOutputDeviceSelectionOnChangedEvent;
    }

    /// <summary>
    /// After teardown, the state returns to Connecting and the selection menu is shown.
    /// </summary>
    public void LocalUserLeaveSession()
    {
        DisconnectAndClear();
        Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.Value = SessionStateData.State.Connecting;
        Singletons.SessionSelectionController().SetInSelectionMenu();
    }

    public event Action RecvSession;

    /// <summary>
    /// True from the journal load until DisconnectAndClear. Guards ShutdownSession against running
    /// when no session was set up.
    /// </summary>
    public bool SessionRecieved;

    /// <summary>
    /// If a journal arrives while a session is already set up, that session's objects are shut down
    /// first. The method returns early when the room system is already gone.
    /// </summary>
    void Handle_JournalLoaded()
    {
        if (SessionRecieved)
            ShutdownSession();

        if (RoomSystem == null)
            return;

        CreateObjectController = new CreateObjectController();
        Draw3DLineController = new Draw3DLineController();
        TranslationRequestor = new TranslationRequestor(RoomSystem.TranslationSystem);

        roomPropertiesManager = new GameObject("RoomProperties").AddComponent<RoomPropertiesManager>();

        Singletons.UnityLogger().NoteModeForLog("Load Room");

        // On non-spatial devices, the per-frame coroutine budget rises to 80 ms while loading. The
        // two-second delay comes before the task count is checked, so an initial count of zero
        // does not restore 4 ms at once.
        if (!DeviceInfo.Info.HasSpatial)
        {
            DebugOutput.Info("Enabling permissive load timing.");

            Helpers.MaxTimeCoroutineMaxMilliseconds = 80;

            Singletons.Scheduler().ExecInMainThreadTask(async () =>
            {
                await Task.Delay(2000);
                await Singletons.GlobalDataContainer().Get<RoomLoadingData>().CurrTasksCount.AwaitPredicate(c => c == 0);

                Helpers.MaxTimeCoroutineMaxMilliseconds = 4;
                Singletons.UnityLogger().NoteModeForLog("Load Complete");
            }, "Handle_JournalLoaded");
        }

        // Set before the enter actions run, so they see the session as received.
        SessionRecieved = true;

        (SessionId as Setting<string>).Value = RoomSystem.ConnectedRoom.Value.V1.Id;
        (SessionName as Setting<string>).Value = RoomSystem.ConnectedRoom.Value.V1.Name;

        // The window title is a fixed prefix followed by the room name.
        DeviceBasedInterfaceProvider.WindowNameChanger().ChangeWindowName("PriraVik (2025.1.22) - " + RoomSystem.ConnectedRoom.Value.V1.Name);

        UserSettings.Instance.SessionName.Value = (RoomSystem.ConnectedRoom.Value.V1.Name);
        RecvSession?.Invoke();
        // Same run-once-then-clear rule as the exit actions.
        OnSessionEnter.ForEach(action =>
        {
            action();
        });
        OnSessionEnter.Clear();

        // Done last, after the enter actions. Both controllers take the journal's object-creation
        // receiver.
        CreateObjectController.Setup(LiveJournal.GetObjectCreationReciever());
        Draw3DLineController.Setup(LiveJournal.GetObjectCreationReciever());
    }

    /// <summary>
    /// One texture per connection id, kept across frames so the converter can reuse it.
    /// </summary>
    private readonly Dictionary<string, Texture2D> videoTextures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// A user's video frame from RTC becomes their video texture, while anything shows that video.
    /// </summary>
    private void ShowVideoFrame(string connectionId, int frame, IImage2D image)
    {
        // A frame is converted only when the user is found, asks for quality above zero, and the
        // image is a managed Image2D with a positive width.
        var provider = UsersController?.FindUserByConnectionId(connectionId)?.VideoTextureProvider;
        if (provider != null && provider.RequestedQuality.Value > 0 && image is Image2D managed && managed.Resolution.x > 0)
        {
            // A missing entry leaves texture null. The converter fills it through ref and the
            // result is stored back.
            videoTextures.TryGetValue(connectionId, out var texture);
            Velletra.EngineConnector.Content.TextureConvert.TextureFromImage2D(ref texture, managed);
            videoTextures[connectionId] = texture;
            provider.UpdateVideoTexture(new TextureWithUVs(texture));
        }
        // Reported as processed in every case, including skipped frames.
        rtcContext?.RtcSystem.NotifyVideoStreamImageProcessed(connectionId, frame);
    }

    private void RecvError(string err) { DebugOutput.Error($"Communications Failure: {err}"); }

    /// <summary>
    /// Applies the event locally as if it had come from the server. The connection id falls back to
    /// "localUser" before the local user is known, and the time is the estimated server time.
    /// </summary>
    public void RenderLocalTransient(TransientEvent transient)
    {
        var translation = new TransientEntry
        {
            ConnectionId = UsersController?.LocalUser?.Value != null ? UsersController.LocalUser.Value.User.ConnectionId : "localUser",
            Time = Timestamp.FromDateTime(HelperFunctions.CurrentServerTimeEstimate()),
            Ev = transient
        };

        LiveJournal?.RecvTransient(translation);
        handleUserComm?.HandleTransientEvent(translation);
    }

    /// <summary>
    /// Returns when there is no connection. Otherwise it renders locally if asked, then sends
    /// unless the versions mismatch, passing !renderLocal as the third argument.
    /// </summary>
    public void PostTransient(TransientEvent transient, bool store = false, bool renderLocal = true)
    {
        if (conn == null)
            return;

        if (renderLocal)
            RenderLocalTransient(transient);

        if (conn != null && conn.ServerConnectionStatus.Value != ConnectionStatusEnum.ErrorMismatchedVersion)
            conn.SendTransientEvent(transient, store, !renderLocal);
    }

    /// <summary>
    /// Dropped without notice when there is no connection or the versions mismatch.
    /// </summary>
    public void PostOperation(Velletra.Comm.Comm.LocalTypes.OpLive op, string consumedId = null)
    {
        if (conn != null && conn.ServerConnectionStatus.Value != ConnectionStatusEnum.ErrorMismatchedVersion)
            conn.SendJournalEntry(op.ToOp(), consumedId);
    }
    
    /// <summary>
    /// Of these hook members, only OnLocalUserInfo and OnJournalReceived act; the others are empty.
    /// </summary>
    public void OnConnected() { }

    public void OnLocalUserInfo(ISessionCommunicationLocalUser lu) { HandleLocalUserEntryState(lu, null); }

    public void OnJournalReceived() { Handle_JournalLoaded(); }

    public void OnJournalBeginningProcessing() { }

    public void OnError(string msg) { }

    public void OnClosed() { }

    /// <summary>
    /// Public queues that other code fills. They are drained by DisconnectAndClear and
    /// Handle_JournalLoaded respectively.
    /// </summary>
    public List<Action> OnSessionExit = new List<Action>();   
    public List<Action> OnSessionEnter = new List<Action>();

    public DateTime LastRoomJoinTime;

    private RoomMenuInitializer roomMenuInitializer;

    /// <summary>
    /// Binding from the local user's active video source to RTC video input. It is replaced on each
    /// local user change.
    /// </summary>
    private IDisposable activeCamBnd;
}
