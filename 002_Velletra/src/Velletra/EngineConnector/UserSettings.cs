/*
 * Holds the application's user and session preferences as one lazily created shared object, each
 * exposed as an observable ISetting that other code reads, writes and subscribes to. The
 * constructor loads each stored value through a StoredDataAccessor, falling back to the default
 * fields when a key is absent, then subscribes a change handler to most of the stored settings.
 * The four session settings trigger ResaveSessionPrefs and the others trigger ResavePlayerPrefs,
 * and each of these rewrites its whole group of keys and saves. SetPlayerPrefDefaults and
 * SetTranscriptionDefaults reset groups of settings by assignment, so any change events they raise
 * persist the defaults through those same handlers. ApiEndpoint and the two endpoint-root
 * properties derive server addresses from the current hostname, subdomain, local-mode flag and
 * token on every read.
 */
using System;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Serialization;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector.CameraSystem;
using UnityEngine;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Every ISetting property without an initializer is assigned in the constructor or in
    /// InitializePlayerPrefDefaults before any handler is attached. Code that reaches the object
    /// through Instance therefore sees no null settings.
    /// </summary>
    public class UserSettings
    {
        #region Singleton

        private static UserSettings instance;
        public static UserSettings Instance
        {
            get
            {
                // The first read builds the object, and that run performs all the storage loading
                // and handler wiring. Later reads return the same instance.
                return instance ?? (instance = new UserSettings());
            }
        }

        #endregion

        public Config CustomConfiguration { get; private set; } = new Config();

        /// <summary>
        /// This single accessor serves every read and write in the class except the dev reminder
        /// timestamp, which goes through PlayerPrefs directly.
        /// </summary>
        private StoredDataAccessor data = new StoredDataAccessor();

        /// <summary>
        /// This is stored under the key Username, not under its own property name, and
        /// ResavePlayerPrefs writes it back.
        /// </summary>
        public ISetting<string> LastValidUserEmail { get; private set; }

        /// <summary>
        /// ServerHostname, ServerCustomerSubdomain, SessionId and SessionName form the session
        /// group that ResaveSessionPrefs persists. LocalModeLogin is not persisted and starts from
        /// the build flag.
        /// </summary>
        public ISetting<string> ServerHostname { get; private set; }
        public ISetting<string> ServerCustomerSubdomain { get; private set; }
        public ISetting<bool> LocalModeLogin { get; private set; }
        public ISetting<string> SessionId { get; private set; }
        public ISetting<string> SessionName { get; private set; }

        /// <summary>
        /// Token is the working credential attached to ApiEndpoint. It starts as a copy of
        /// SavedToken's value, but changes to it are not stored. Only SavedToken is written back,
        /// under the key Token.
        /// </summary>
        public ISetting<string> Token { get; private set; }
        public ISetting<string> SavedToken { get; private set; }

        /// <summary>
        /// LinkHostname, ScreenspaceMenusVisible and AllowFullscreen live in memory only. No load
        /// or save in this class touches them.
        /// </summary>
        public ISetting<string> LinkHostname { get; private set; } = new Setting<string>();

        public ISetting<bool> ScreenspaceMenusVisible { get; set; } = new Setting<bool>(true);
        public ISetting<bool> AllowFullscreen { get; set; } = new Setting<bool>(false);
        #region User overridable default settings
        /// <summary>
        /// These constants serve both as load fallbacks and as the values SetPlayerPrefDefaults
        /// resets to. Changing one changes the first-run value and the reset value together, but
        /// leaves values already stored as they are.
        /// </summary>
        private const bool defaultFlyByDefault = false;
        private const bool defaultDefaultRoomMute = false;
        private const bool defaultShowAdvancedMaterialOptions = false;
        private const bool defaultShowAdvancedPropertyOptions = false;
        private const bool defaultShowPropertiesConsole = false;
        private const bool defaultShowFollowers = false;
        private const bool defaultShowReadonlyPropertyValues = false;
        private const bool defaultDefaultSnapToGridDesktop = false;
        private const bool defaultDefaultSnapToGridVr = false;
        private const bool defaultShowGridOnInsert = false;
        private const bool defaultVoiceCommandsEnabled = false;
        private const bool defaultCanEnableTranslation = false;
        private const bool defaultARCalibrateFloorAuto = false;
        private const bool defaultARSetFloorBasedOnTrackers = false;
        /// <summary>
        /// This one is public, so other code can compare against the same fallback that
        /// SideButtonsSlide loads with.
        /// </summary>
        public const bool defaultSideButtonSlide = false;
        private const string defaultLoaderXR = "None";
        private const bool defaultJumpTeleport = false;
        private bool defaultAutoEnableXR = false;
        private const float defaultTilt5TrackerAngle = 0.0f;
        private const bool defaultScreenSoundOn = false;
        private const VrMoveState defaultVrMovementState = VrMoveState.Default;
        private const VrTurnState defaultTurnDegrees = VrTurnState.Default;
        private const bool defaultVolumeMuted = false;
        private const ColorScheme defaultScheme = ColorScheme.Default;
        private const bool defaultTranscriptionShowOriginalText = false;

        #endregion User overridable default settings

        #region Player pref defaults
        /// <summary>
        /// These are instance fields rather than constants, which lets defaultShowErrorsSetting
        /// take its value from the build type at run time.
        /// </summary>
        private bool defaultCanDeleteObjects = true;
        private bool defaultPowerToolsSetting = true;
        private bool defaultChatNotificationSetting = true;
        private bool defaultPartSelectNotificationSetting = true;
        private bool defaultTranslationInProgressSetting = true;
        private bool defaultRemotelyMutedSetting = true;
        /// <summary>
        /// Errors are shown by default only when AppInfo.DevOrStageBuild is true.
        /// </summary>
        private bool defaultShowErrorsSetting = AppInfo.DevOrStageBuild;
        private bool defaultMeasurementNotificationSetting = true;
        private bool defaultAvatarsEnabled = true;
        private bool defaultUseCloudImporter = true;
        private bool defaultInteractionsEnabled = true;
        private bool defaultCanEnablePowerTools = true;
        private bool defaultARCalibrateTrackerAuto = true;
        /// <summary>
        /// An empty device selection is both the stored fallback and the reset value. What an empty
        /// selection means is decided by the code that consumes it.
        /// </summary>
        private string defaultVideoCameraInputDeviceSelection = "";
        private string defaultAudioInputDeviceSelection = "";
        private string defaultAudioOutputDeviceSelection = "";
        private bool defaultXRMicFloatingButton = true;
        private bool defaultXRMainMenuFloatingButton = true;
        private bool defaultWelcomeScreen = true;
        private bool defaultSpatialSoundOn = true;
        private DesktopMoveState defaultDesktopMovementState = DesktopMoveState.GroundWalkHigh;
        private bool defaultHaptics = true;
        private float defaultVolume = 1f;
        /// <summary>
        /// ShoulderOffset, FieldOfView, MovementSpeed and ShiftDownSpeed use these public defaults
        /// both at load and at reset. Because they are mutable fields, a change made to one before
        /// SetPlayerPrefDefaults runs becomes the reset value.
        /// </summary>
        public float defaultOffsetHorizontal = -1f;
        public float defaultFieldOfView = 70f;
        public float defaultMovementSpeed = 2.5f;
        public float defaultShiftDownSpeed = 10.0f;

        #endregion Player pref defaults

        #region Session perferences

        /// <summary>
        /// This is read once from storage in the constructor and is never written by this class.
        /// The private setter keeps it fixed for the life of the object.
        /// </summary>
        public bool CanChangeServer { get; private set; }

        public ISetting<string> VideoCameraInputDeviceSelection { get; private set; }
        public ISetting<string> AudioInputDeviceSelection { get; private set; }
        public ISetting<string> AudioOutputDeviceSelection { get; private set; }

        /// <summary>
        /// This starts false on every launch and is not persisted.
        /// </summary>
        public ISetting<bool> CanChangeServerTransientToggle { get; private set; }

        /// <summary>
        /// These properties have public setters, so a caller can replace the setting object itself.
        /// The save handlers were attached to the original objects, so changes to a replacement are
        /// not saved by them.
        /// </summary>
        public ISetting<bool> AvatarsEnabled { get; set; }
        public ISetting<bool> DefaultSnapToGrid { get; set; }
        public ISetting<bool> ShowGridOnInsert { get; set; }
        public ISetting<bool> UseCloudImporter { get; private set; }
        public ISetting<bool> InteractionsEnabled { get; set; }
        /// <summary>
        /// VoiceCommandsEnabled is loaded as false on each start, even though ResavePlayerPrefs
        /// writes its value. The stored key is not read back here.
        /// </summary>
        public ISetting<bool> VoiceCommandsEnabled { get; set; }
        #endregion Session perferences

        #region Persistent user settings
        public ISetting<bool> CanDeleteObjects { get; private set; }

        public ISetting<bool> PowerToolsSetting { get; private set; }

        /// <summary>
        /// This read-only view is built from CanEnablePowerTools and PowerToolsSetting. It has no
        /// handler of its own because it is derived, not stored.
        /// </summary>
        public IReadonlySetting<bool> PowerToolsActive { get; private set; }

        /// <summary>
        /// Both of these start from their default fields on each launch and are never loaded or
        /// saved.
        /// </summary>
        public ISetting<bool> CanEnablePowerTools { get; private set; }
        public ISetting<bool> CanEnableTranslation { get; private set; }

        public ISetting<bool> DefaultRoomMute { get; private set; }
        public ISetting<bool> ChatNotificationSetting { get; private set; }
        public ISetting<bool> PartSelectNotificationSetting { get; private set; }
        public ISetting<bool> TranslationInProgressSetting { get; private set; }
        public ISetting<bool> RemotelyMutedSetting { get; private set; }
        public ISetting<bool> ShowErrorsSetting { get; private set; }
        public ISetting<bool> MeasurementNotificationSetting { get; private set; }
        public ISetting<bool> ShowAdvancedMaterialOptions { get; private set; }
        public ISetting<bool> ShowAdvancedPropertyOptions { get; private set; }
        public ISetting<bool> ShowPropertiesConsole { get; private set; }
        public ISetting<bool> ShowFollowers { get; private set; }
        public ISetting<bool> ShowReadonlyPropertyValues { get; private set; }
        public ISetting<bool> Tooltips { get; private set; }

        public ISetting<bool> ScreenSoundOn { get; private set; }
        public ISetting<bool> SpatialSoundOn { get; private set; }
        /// <summary>
        /// MoCapOn is read from storage, but ResavePlayerPrefs always writes false for it. A true
        /// value therefore lasts only until the next launch.
        /// </summary>
        public ISetting<bool> MoCapOn { get; private set; }
        /// <summary>
        /// Nothing here checks the range of Volume, and whatever float is assigned is stored as it
        /// is.
        /// </summary>
        public ISetting<float> Volume { get; private set; }
        public ISetting<bool> VolumeMuted { get; private set; }

        /// <summary>
        /// These three join requests and InRoomSelection start fresh on each launch, as empty text
        /// or true, and are not persisted.
        /// </summary>
        public ISetting<string> LoadSessionFromFile { get; private set; }
        public ISetting<string> JoinWithJoinCode { get; private set; }
        public ISetting<string> JoinWithInstantLinkCode { get; private set; }
        public ISetting<bool> InRoomSelection { get; private set; }

        /// <summary>
        /// ResavePlayerPrefs persists this under its own name, together with VerboseLogging.
        /// SSOProvider and SSOToken exist in memory only.
        /// </summary>
        public ISetting<string> StoredBrowserCookies { get; private set; }
        public ISetting<bool> VerboseLogging { get; private set; }
        public ISetting<string> SSOProvider { get; private set; }
        public ISetting<string> SSOToken { get; private set; }

        /// <summary>
        /// This starts at 0.5 on each launch. ResavePlayerPrefs stores it, but the constructor does
        /// not read the stored value back.
        /// </summary>
        public ISetting<float> TooltipDisplayTime { get; private set; }

        public ISetting<bool> FirstTimeOpeningApp { get; private set; }

        public ISetting<bool> AlwaysOpenWelcomeScreen { get; private set; }
        public ISetting<bool> AlwaysOpenControlsScreen { get; private set; }

        /// <summary>
        /// This is set only in dev or stage builds, where it is true once at least seven days have
        /// passed since the reminders were last shown. In other builds it stays false.
        /// </summary>
        public bool ShowDevFeatureReminders { get; private set;}

        public ISetting<string> LastValidGuestName { get; private set; }
        public ISetting<string> LastValidGuestEmail { get; private set; }
        public ISetting<string> PreviousUserEmails { get; private set; }

        /// <summary>
        /// GridUnits is stored as the ScaleUnits member name, but loading also accepts the older
        /// UnitSpaces names (see InitializePlayerPrefDefaults).
        /// </summary>
        public ISetting<ScaleUnits> GridUnits { get; private set; }

        public ISetting<GraphicSettings> GraphicSettingSelection { get; private set; }

        #endregion


        public ISetting<ColorScheme> Scheme { get; private set; }

        /// <summary>
        /// Enum settings are stored as their ToString names and read back with ParseEnum. Renaming
        /// an enum member therefore makes existing stored values fall back to the default.
        /// </summary>
        public ISetting<DesktopMoveState> DesktopMovementState { get; private set; }
        public ISetting<VrMoveState> VrMovementState { get; private set; }
        public ISetting<VrTurnState> TurnDegrees { get; private set; }

        public ISetting<bool> XRMicFloatingButton { get; private set; }
        public ISetting<bool> XRMainMenuFloatingButton { get; private set; }
        public ISetting<bool> TeleportWithLine { get; private set; }
        public ISetting<bool> JumpTeleport { get; private set; }
        public ISetting<bool> SideButtonsSlide { get; private set; }

        public ISetting<float> ShoulderOffset { get; set; }
        public ISetting<float> FieldOfView { get; set; }
        public ISetting<float> MovementSpeed { get; set; }
        public ISetting<float> ShiftDownSpeed { get; set; }

        public ISetting<string> XRLoader { get; private set; }

        /// <summary>
        /// Tilt5TrackerAngle is loaded from storage and saved by ResavePlayerPrefs, but it has no
        /// change handler. It is written only when a change to some other setting triggers a save.
        /// </summary>
        public ISetting<float> Tilt5TrackerAngle { get; set; }

        public ISetting<bool> PointerHandedness { get; private set; }

        /// <summary>
        /// This is serialized as one versioned Base64 string under AudioLevelsMemory. Any change
        /// reported through OnAnyChange rewrites all player prefs.
        /// </summary>
        public UserAudioLevelAssignmentMemory AudioLevelsMemory { get; private set; }

        /// <summary>
        /// Each transcription setting is paired with a default that is used at load and by
        /// SetTranscriptionDefaults.
        /// </summary>
        public ISetting<float> TranscriptionCaptionDuration { get; set; }

        private const float defaultTranscriptionCaptionDuration = 5f;

        public ISetting<int> TranscriptionUIFontSize { get; set; }

        private const int defaultTranscriptionUIFontSize = 12;

        /// <summary>
        /// SetTranscriptionDefaults does not reset this one, unlike the desktop font size.
        /// </summary>
        public ISetting<int> TranscriptionMobileUIFontSize { get; set; }

        private const int defaultTranscriptionMobileUIFontSize = 13;

        public ISetting<int> TranscriptionLineCountDesktop { get; set; }

        private const int defaultTranscriptionLineCountDesktop = 5;

        public ISetting<int> TranscriptionLineCountSpatial { get; set; }

        private const int defaultTranscriptionLineCountSpatial = 5;

        private bool defaultTranscriptionHasBackground = true;

        public ISetting<Color> TranscriptionFontColor { get; set; }

        private Color defaultTranscriptionFontColor = Color.black;

        public ISetting<Color> TranscriptionBackgroundColor { get; set; }

        private Color defaultTranscriptionBackgroundColor = new Color(22, 22, 22, 80);

        public ISetting<bool> TranscriptionShowOriginalText { get; set; }

        public ISetting<float> TranscriptionVrHudDistanceFromEyes { get; set; }

        private const float defaultTranscriptionVrHudDistanceFromEyes = 1.2f;

        /// <summary>
        /// Values are loaded in dependency order. Each setting must exist before the handler block,
        /// because every handler calls a save method that dereferences the settings. A setting
        /// assigned after that block would have no save handler.
        /// </summary>
        public UserSettings()
        {
            // The empty fallback means a first run has no remembered email.
            LastValidUserEmail = new Setting<string>(data.GetString("Username", ""));

            SessionId = new Setting<string>(data.GetString("SessionId", "defaultId"));
            SessionName = new Setting<string>(data.GetString("SessionName", "Workspace Name"));
            LoadSessionFromFile = new Setting<string>("");
            JoinWithInstantLinkCode = new Setting<string>("");
            JoinWithJoinCode = new Setting<string>("");
            // This is not persisted. Local-server builds start in local mode, which makes
            // ApiEndpoint parse ServerHostname alone.
            LocalModeLogin = new Setting<bool>(AppInfo.localServerBuild);

            // Whitelabelled builds ignore stored server values and use fixed ones.
            // ResaveSessionPrefs likewise skips writing these in such builds, so stored values
            // from other builds are left in place.
            if (AppInfo.IsWhitelabelledBuild)
            {
                ServerHostname = new Setting<string>("server.example");
                ServerCustomerSubdomain = new Setting<string>(AppInfo.whitelabelForSubdomain);
            }
            else
            {
                ServerHostname = new Setting<string>(data.GetString("ServerHostname", "server.example"));
                ServerCustomerSubdomain = new Setting<string>(data.GetString("ServerCustomerSubdomain", "examplecustomer"));
            }
            // Token is seeded from SavedToken here, before either has a handler, so this copy
            // triggers no save.
            SavedToken = new Setting<string>(data.GetString("Token"));
            Token = new Setting<string>(SavedToken.Value);

            #region Player prefs load

            // This must run before the handler block, because it creates most of the settings
            // subscribed below.
            InitializePlayerPrefDefaults();

            #endregion Player prefs load

            StoredBrowserCookies = new Setting<string>(data.GetString("StoredBrowserCookies"));
            InRoomSelection = new Setting<bool>(true);
            VerboseLogging = new Setting<bool>(data.GetBool("VerboseLogging", false));

            VideoCameraInputDeviceSelection = new Setting<string>(data.GetString("VideoCameraInputDeviceSelection", defaultVideoCameraInputDeviceSelection));
            AudioInputDeviceSelection = new Setting<string>(data.GetString("AudioInputDeviceSelection", defaultAudioInputDeviceSelection));
            AudioOutputDeviceSelection = new Setting<string>(data.GetString("AudioOutputDeviceSelection", defaultAudioOutputDeviceSelection));

            CanChangeServerTransientToggle = new Setting<bool>(false);
            SSOProvider = new Setting<string>();
            SSOToken = new Setting<string>();

            TooltipDisplayTime = new Setting<float>(0.5f);

            LastValidGuestName = new Setting<string>(data.GetString("LastValidGuestName", ""));
            LastValidGuestEmail = new Setting<string>(data.GetString("LastValidGuestEmail", ""));
            PreviousUserEmails = new Setting<string>(data.GetString("PreviousUserEmails", ""));

            XRLoader = new Setting<string>(data.GetString("XRLoader", defaultLoaderXR));

            // When ParseEnum gives null for absent or unknown text, the ?? supplies the fallback.
            // For example, a stored name that no longer exists in ColorScheme loads as
            // ColorScheme.Default.
            Scheme = new Setting<ColorScheme>(data.GetString("ColorScheme").ParseEnum<ColorScheme>() ?? ColorScheme.Default);

            // The fallback here is the literal GroundWalkHigh, which matches
            // defaultDesktopMovementState used on reset.
            DesktopMovementState = new Setting<DesktopMoveState>(data.GetString("DesktopMovementState").ParseEnum<DesktopMoveState>() ?? DesktopMoveState.GroundWalkHigh);
            VrMovementState = new Setting<VrMoveState>(data.GetString("VrMovementState").ParseEnum<VrMoveState>() ?? VrMoveState.Default);
            TurnDegrees = new Setting<VrTurnState>(data.GetString("TurnDegrees").ParseEnum<VrTurnState>() ?? VrTurnState.Default);
            SideButtonsSlide = new Setting<bool>(data.GetBool("SideButtonsSlide", defaultSideButtonSlide));
            TeleportWithLine = new Setting<bool>(data.GetBool("TeleportWithLine", false));
            JumpTeleport = new Setting<bool>(data.GetBool("JumpTeleport", false));
            PointerHandedness = new Setting<bool>(data.GetBool("PointerHandedness", false));

            // The null fallback lets the IsNullOrWhiteSpace check treat absent and blank entries
            // alike.
            var alms = data.GetString("AudioLevelsMemory", null);
            Debug.Log($"STORED ALM IS:\n'{alms}'");
            if (!string.IsNullOrWhiteSpace(alms))
            {
                // If deserialization yields null, an empty memory is used instead. Together with
                // the else branch, this guarantees AudioLevelsMemory is not null after
                // construction.
                AudioLevelsMemory = alms.ReadFromBase64StringVersioned<UserAudioLevelAssignmentMemory>() ?? new UserAudioLevelAssignmentMemory();
            }
            else
            {
                AudioLevelsMemory = new UserAudioLevelAssignmentMemory();
            }

            Tilt5TrackerAngle = new Setting<float>(data.GetFloat("Tilt5TrackerAngle", defaultTilt5TrackerAngle));

            #region Saveable fields
            // Tooltips uses a literal true fallback, and SetPlayerPrefDefaults does not touch it.
            Tooltips = new Setting<bool>(data.GetBool("Tooltips", true));

            ScreenSoundOn = new Setting<bool>(data.GetBool("ScreenSoundOn", defaultScreenSoundOn));
            SpatialSoundOn = new Setting<bool>(data.GetBool("SpatialSoundOn", defaultSpatialSoundOn));
            MoCapOn = new Setting<bool>(data.GetBool("MoCapOn", false));
            Volume = new Setting<float>(data.GetFloat("Volume", defaultVolume));
            // The fallback is true, while SetPlayerPrefDefaults resets to defaultVolumeMuted,
            // which is false. The first-run state and the reset state therefore differ.
            VolumeMuted = new Setting<bool>(data.GetBool("VolumeMuted", true));

            CanChangeServer = data.GetBool("CanChangeServer");

            #endregion

            #region Settings change handlers

            // A change to any of the four session settings rewrites the whole session group
            // through ResaveSessionPrefs. The handler ignores the new and old values passed in.
            ServerHostname.ChangedEvent += (n, o) =>
           {
               ResaveSessionPrefs();
           };
            ServerCustomerSubdomain.ChangedEvent += (n, o) =>
            {
                ResaveSessionPrefs();
            };
            SessionId.ChangedEvent += (n, o) =>
            {
                ResaveSessionPrefs();
            };
            SessionName.ChangedEvent += (n, o) =>
            {
                ResaveSessionPrefs();
            };
            // Every handler from here on calls ResavePlayerPrefs, which rewrites all player keys
            // and saves. A single change therefore costs a full write of the group.
            LastValidUserEmail.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            CanDeleteObjects.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            AvatarsEnabled.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            DefaultSnapToGrid.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShowGridOnInsert.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            UseCloudImporter.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            InteractionsEnabled.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            VoiceCommandsEnabled.ChangedEvent += (n, o)=>
            {
                ResavePlayerPrefs();
            };
            PowerToolsSetting.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            DefaultRoomMute.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ChatNotificationSetting.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            PartSelectNotificationSetting.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranslationInProgressSetting.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            RemotelyMutedSetting.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShowErrorsSetting.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            MeasurementNotificationSetting.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShowAdvancedMaterialOptions.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShowAdvancedPropertyOptions.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShowPropertiesConsole.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShowFollowers.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShowReadonlyPropertyValues.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            Tooltips.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ScreenSoundOn.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            SpatialSoundOn.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            MoCapOn.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            Volume.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            VolumeMuted.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            // Only SavedToken is hooked, so changes to Token are not saved.
            SavedToken.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            StoredBrowserCookies.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            VerboseLogging.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            VideoCameraInputDeviceSelection.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            AudioInputDeviceSelection.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            AudioOutputDeviceSelection.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TooltipDisplayTime.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            GraphicSettingSelection.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            XRMicFloatingButton.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            XRMainMenuFloatingButton.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            GridUnits.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            FirstTimeOpeningApp.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            AlwaysOpenControlsScreen.ChangedEvent+= (n, o) =>
            {
                ResavePlayerPrefs();
            };
            AlwaysOpenWelcomeScreen.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            DesktopMovementState.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            Scheme.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            SideButtonsSlide.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            VrMovementState.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TurnDegrees.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TeleportWithLine.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            JumpTeleport.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            PointerHandedness.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };

            // AudioLevelsMemory reports changes through its own callback rather than through
            // ChangedEvent, and this handler also logs each resave.
            AudioLevelsMemory.OnAnyChange(() =>
            {
                ResavePlayerPrefs();

                DebugOutput.Info("Resaved AudioLevelsMemory");
            });

            LastValidGuestName.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            LastValidGuestEmail.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            PreviousUserEmails.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            XRLoader.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShoulderOffset.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            FieldOfView.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            MovementSpeed.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            ShiftDownSpeed.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranscriptionCaptionDuration.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranscriptionUIFontSize.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranscriptionLineCountDesktop.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranscriptionLineCountSpatial.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranscriptionFontColor.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranscriptionBackgroundColor.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranscriptionShowOriginalText.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            TranscriptionVrHudDistanceFromEyes.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            // A setting added to the class needs a handler here as well as a line in
            // ResavePlayerPrefs. Otherwise its changes stay unsaved until some other setting
            // triggers a save.
            TranscriptionMobileUIFontSize.ChangedEvent += (n, o) =>
            {
                ResavePlayerPrefs();
            };
            #endregion
        }

        /// <summary>
        /// Creates the player-preference settings from stored values and is called only from the
        /// constructor, before handlers are attached. As a side effect, in dev or stage builds it
        /// updates the dev reminder timestamp.
        /// </summary>
        private void InitializePlayerPrefDefaults()
        {
            // This is not loaded from storage, so it comes from the default field on every launch.
            CanEnablePowerTools = new Setting<bool>(defaultCanEnablePowerTools);
            CanDeleteObjects = new Setting<bool>(data.GetBool("CanDeleteObjects", defaultCanDeleteObjects));
            PowerToolsSetting = new Setting<bool>(data.GetBool("PowerToolsSetting", defaultPowerToolsSetting));
            DefaultRoomMute = new Setting<bool>(data.GetBool("DefaultRoomMute", defaultDefaultRoomMute));
            ChatNotificationSetting = new Setting<bool>(data.GetBool("ChatNotificationSetting", defaultChatNotificationSetting));
            PartSelectNotificationSetting = new Setting<bool>(data.GetBool("PartSelectNotificationSetting", defaultPartSelectNotificationSetting));
            TranslationInProgressSetting = new Setting<bool>(data.GetBool("TranslationInProgressSetting", defaultTranslationInProgressSetting));
            RemotelyMutedSetting = new Setting<bool>(data.GetBool("RemotelyMutedSetting", defaultRemotelyMutedSetting));
            ShowErrorsSetting = new Setting<bool>(data.GetBool("ShowErrorsSetting", defaultShowErrorsSetting));
            MeasurementNotificationSetting = new Setting<bool>(data.GetBool("MeasurementNotificationSetting", defaultMeasurementNotificationSetting));
            ShowAdvancedMaterialOptions = new Setting<bool>(data.GetBool("ShowAdvancedMaterialOptions", defaultShowAdvancedMaterialOptions));
            ShowAdvancedPropertyOptions = new Setting<bool>(data.GetBool("ShowAdvancedPropertyOptions", defaultShowAdvancedPropertyOptions));
            ShowPropertiesConsole = new Setting<bool>(data.GetBool("ShowPropertiesConsole", defaultShowPropertiesConsole));
            ShowFollowers = new Setting<bool>(data.GetBool("ShowFollowers", defaultShowFollowers));
            ShowReadonlyPropertyValues = new Setting<bool>(data.GetBool("ShowReadonlyPropertyValues", defaultShowReadonlyPropertyValues));
            AvatarsEnabled = new Setting<bool>(data.GetBool("AvatarsEnabled", defaultAvatarsEnabled));
            // The desktop snap default is used for every platform, both here and in
            // SetPlayerPrefDefaults.
            DefaultSnapToGrid = new Setting<bool>(data.GetBool("DefaultSnapToGrid", defaultDefaultSnapToGridDesktop));
            ShowGridOnInsert = new Setting<bool>(data.GetBool("ShowGridOnInsert", defaultShowGridOnInsert));
            UseCloudImporter = new Setting<bool>(data.GetBool("UseCloudImporter", defaultUseCloudImporter));
            InteractionsEnabled = new Setting<bool>(data.GetBool("InteractionsEnabled", defaultInteractionsEnabled));
            VoiceCommandsEnabled = new Setting<bool>(false);
            // This must come after CanEnablePowerTools and PowerToolsSetting are assigned, since
            // it receives both.
            PowerToolsActive = new MultiWrappedSettingAnd(CanEnablePowerTools, PowerToolsSetting);
            // The true fallback makes a fresh install report a first run until something sets this
            // false and a save follows.
            FirstTimeOpeningApp = new Setting<bool>(data.GetBool("FirstTimeOpeningApp", true));
            AlwaysOpenWelcomeScreen = new Setting<bool>(data.GetBool("AlwaysOpenWelcomeScreen", defaultWelcomeScreen));
            ShoulderOffset = new Setting<float>(data.GetFloat("ShoulderOffset", defaultOffsetHorizontal));
            FieldOfView = new Setting<float>(data.GetFloat("FieldOfView", defaultFieldOfView));
            MovementSpeed = new Setting<float>(data.GetFloat("MovementSpeed", defaultMovementSpeed));
            ShiftDownSpeed = new Setting<float>(data.GetFloat("ShiftDownSpeed", defaultShiftDownSpeed));
            XRMicFloatingButton = new Setting<bool>(data.GetBool("XRMicFloatingButton", defaultXRMicFloatingButton));
            XRMainMenuFloatingButton = new Setting<bool>(data.GetBool("XRMainMenuFloatingButton", defaultXRMainMenuFloatingButton));
            TranscriptionCaptionDuration = new Setting<float>(data.GetFloat("TranscriptionCaptionDuration", defaultTranscriptionCaptionDuration));
            TranscriptionUIFontSize = new Setting<int>(data.GetInt("TranscriptionUIFontSize", defaultTranscriptionUIFontSize));
            TranscriptionLineCountDesktop = new Setting<int>(data.GetInt("TranscriptionLineCountDesktop", defaultTranscriptionLineCountDesktop));
            TranscriptionLineCountSpatial = new Setting<int>(data.GetInt("TranscriptionLineCountSpatial", defaultTranscriptionLineCountSpatial));
            TranscriptionFontColor = new Setting<Color>(data.GetColor("TranscriptionFontColor", defaultTranscriptionFontColor));
            TranscriptionBackgroundColor = new Setting<Color>(data.GetColor("TranscriptionBackgroundColor", defaultTranscriptionBackgroundColor));
            TranscriptionShowOriginalText = new Setting<bool>(data.GetBool("TranscriptionShowOriginalText", defaultTranscriptionShowOriginalText));
            TranscriptionVrHudDistanceFromEyes = new Setting<float>(data.GetFloat("TranscriptionVrHudDistanceFromEyes", defaultTranscriptionVrHudDistanceFromEyes));
            TranscriptionMobileUIFontSize = new Setting<int>( data.GetInt("TranscriptionMobileUIFontSize", defaultTranscriptionMobileUIFontSize));

            // Unlike the other defaults, this is a local constant, so SetPlayerPrefDefaults cannot
            // use it and leaves AlwaysOpenControlsScreen unchanged.
            const bool defaultAlwaysOpenControlsScreen = true;
            AlwaysOpenControlsScreen = new Setting<bool>(data.GetBool("AlwaysOpenControlsScreen", defaultAlwaysOpenControlsScreen));

            // The timestamp is kept in PlayerPrefs as DateTime.ToBinary text. Starting from
            // MinValue means a missing entry always gives a gap far over seven days.
            if(AppInfo.DevOrStageBuild)
            {
                DateTime lastDateShown = DateTime.MinValue;

                // A stored value that is not integer text makes Convert.ToInt64 throw, which ends
                // construction.
                string lastDateShownRaw = PlayerPrefs.GetString("LastTimeShowedDevFeatureReminders");
                if(!string.IsNullOrEmpty(lastDateShownRaw))
                {
                    //Have date, so convert it

                    lastDateShown = DateTime.FromBinary(Convert.ToInt64(lastDateShownRaw));
                }

                // For example, if the reminders were last shown eight days ago, TotalDays is about
                // 8, so they show and the stamp resets to now. If they were shown three days ago,
                // the result is false and the stamp is left as it is.
                TimeSpan timeSinceLastOpen = DateTime.UtcNow - lastDateShown;

                ShowDevFeatureReminders = timeSinceLastOpen.TotalDays >= 7.0;

                if(ShowDevFeatureReminders)
                {
                    //Update our last opened date

                    PlayerPrefs.SetString("LastTimeShowedDevFeatureReminders", DateTime.UtcNow.ToBinary().ToString());
                    // The new stamp is saved at once so it persists even if no setting change
                    // follows.
                    PlayerPrefs.Save();
                }
            }

            CanEnableTranslation = new Setting<bool>(defaultCanEnableTranslation);

            var graphics = GraphicSettings.Normal;
            // Absent or unparseable text falls back to GraphicSettings.Normal, the same value
            // SetPlayerPrefDefaults resets to.
            GraphicSettingSelection = new Setting<GraphicSettings>(data.GetString("GraphicSettingSelection").ParseEnum<GraphicSettings>() ?? graphics);

            //Check for grid unit setting as .feet instead of 1 (old enum value name)
            var gridUnits = ScaleUnits.Meters;
            // Loading tries the older UnitSpaces enum first: stored feet loads as ScaleUnits.Feet
            // and any other UnitSpaces name as Meters. Text that is not a UnitSpaces name, such as
            // a ScaleUnits name written by ResavePlayerPrefs, goes to the else branch.
            // Enum.TryParse also accepts numeric text, so a stored number takes the first branch.
            if (Enum.TryParse(data.GetString("GridUnits"), out UnitSpaces parsedResult))
            {
                if (parsedResult == UnitSpaces.feet)
                {
                    gridUnits = ScaleUnits.Feet;
                }
                else
                {
                    gridUnits = ScaleUnits.Meters;
                }
            }
            else
            {
                // Any text that neither enum recognizes ends up as Meters.
                gridUnits = data.GetString("GridUnits").ParseEnum<ScaleUnits>() ?? ScaleUnits.Meters;
            }

            GridUnits = new Setting<ScaleUnits>(gridUnits);
        }
        #region Default loaders

        /// <summary>
        /// Resets the transcription group by assignment, and each setting whose change event fires
        /// saves all player prefs through its handler. The mobile font size is not part of this
        /// reset.
        /// </summary>
        public void SetTranscriptionDefaults()
        {
            TranscriptionCaptionDuration.Value = defaultTranscriptionCaptionDuration;
            TranscriptionFontColor.Value = defaultTranscriptionFontColor;
            TranscriptionBackgroundColor.Value = defaultTranscriptionBackgroundColor;
            TranscriptionLineCountDesktop.Value = defaultTranscriptionLineCountDesktop;
            TranscriptionLineCountSpatial.Value = defaultTranscriptionLineCountSpatial;
            TranscriptionUIFontSize.Value = defaultTranscriptionUIFontSize;
            TranscriptionShowOriginalText.Value = defaultTranscriptionShowOriginalText;
            TranscriptionVrHudDistanceFromEyes.Value = defaultTranscriptionVrHudDistanceFromEyes;
        }

        /// <summary>
        /// Resets most user-facing settings to their defaults by assignment, so persistence comes
        /// from the change handlers rather than an explicit save here. ShowPropertiesConsole,
        /// ShowFollowers, ShowReadonlyPropertyValues, Tooltips, AlwaysOpenControlsScreen and the XR
        /// floating buttons are left unchanged.
        /// </summary>
        public void SetPlayerPrefDefaults()
        {
            CanDeleteObjects.Value = defaultCanDeleteObjects;
            PowerToolsSetting.Value = defaultPowerToolsSetting;
            DefaultRoomMute.Value = defaultDefaultRoomMute;
            ChatNotificationSetting.Value = defaultChatNotificationSetting;
            PartSelectNotificationSetting.Value = defaultPartSelectNotificationSetting;
            TranslationInProgressSetting.Value = defaultTranslationInProgressSetting;
            RemotelyMutedSetting.Value = defaultRemotelyMutedSetting;
            ShowErrorsSetting.Value = defaultShowErrorsSetting;
            MeasurementNotificationSetting.Value = defaultMeasurementNotificationSetting;
            ShowAdvancedMaterialOptions.Value = defaultShowAdvancedMaterialOptions;
            ShowAdvancedPropertyOptions.Value = defaultShowAdvancedPropertyOptions;
            AvatarsEnabled.Value = defaultAvatarsEnabled;
            DefaultSnapToGrid.Value = defaultDefaultSnapToGridDesktop;
            ShowGridOnInsert.Value = defaultShowGridOnInsert;
            UseCloudImporter.Value = defaultUseCloudImporter;
            InteractionsEnabled.Value = defaultInteractionsEnabled;
            // This uses the false constant, which matches the value loaded at startup.
            VoiceCommandsEnabled.Value = defaultVoiceCommandsEnabled;
            SideButtonsSlide.Value = defaultSideButtonSlide;
            Scheme.Value = defaultScheme;
            Volume.Value = defaultVolume;
            VolumeMuted.Value = defaultVolumeMuted;
            VrMovementState.Value = defaultVrMovementState;
            TurnDegrees.Value = defaultTurnDegrees;
            DesktopMovementState.Value = defaultDesktopMovementState;
            ScreenSoundOn.Value = defaultScreenSoundOn;
            SpatialSoundOn.Value = defaultSpatialSoundOn;
            JumpTeleport.Value = defaultJumpTeleport;
            // Tilt5TrackerAngle has no change handler, so its reset is stored only by a save
            // triggered through another setting.
            Tilt5TrackerAngle.Value = defaultTilt5TrackerAngle;
            // The literal false matches the load fallback, since there is no default field for
            // this setting.
            TeleportWithLine.Value = false;

            AlwaysOpenWelcomeScreen.Value = defaultWelcomeScreen;
            VideoCameraInputDeviceSelection.Value = defaultVideoCameraInputDeviceSelection;
            AudioInputDeviceSelection.Value = defaultAudioInputDeviceSelection;
            AudioOutputDeviceSelection.Value = defaultAudioOutputDeviceSelection;
            GraphicSettingSelection.Value = GraphicSettings.Normal;
            GridUnits.Value = ScaleUnits.Meters;

            ShoulderOffset.Value = defaultOffsetHorizontal;
            FieldOfView.Value = defaultFieldOfView;
            MovementSpeed.Value = defaultMovementSpeed;
            ShiftDownSpeed.Value = defaultShiftDownSpeed;
        }

        #endregion Default loaders

        #region Saving
        /// <summary>
        /// Writes the session group and saves. It returns without writing while
        /// TransientSettingsMode is set, so session changes made in that mode live only in memory.
        /// ResavePlayerPrefs has no such check.
        /// </summary>
        private void ResaveSessionPrefs()
        {
            if (TransientSettingsMode) return;

            data.SetString("SessionId", SessionId.Value);
            data.SetString("SessionName", SessionName.Value);

            // Whitelabelled builds never store server values, matching the constructor, which
            // never reads them in those builds.
            if (!AppInfo.IsWhitelabelledBuild)
            {
                data.SetString("ServerHostname", ServerHostname.Value);
                data.SetString("ServerCustomerSubdomain", ServerCustomerSubdomain.Value);
            }

            data.Save();
        }

        /// <summary>
        /// Rewrites every persisted player key from the current setting values and saves, whichever
        /// setting changed. The keys written here must match those read in the constructor and
        /// InitializePlayerPrefDefaults, or values will not round-trip.
        /// </summary>
        private void ResavePlayerPrefs()
        {
            data.SetString("Username", LastValidUserEmail.Value);
            data.SetBool("CanDeleteObjects", CanDeleteObjects.Value);
            data.SetBool("AvatarsEnabled", AvatarsEnabled.Value);
            data.SetBool("DefaultSnapToGrid", DefaultSnapToGrid.Value);
            data.SetBool("ShowGridOnInsert", ShowGridOnInsert.Value);
            data.SetBool("UseCloudImporter", UseCloudImporter.Value);
            data.SetBool("InteractionsEnabled", InteractionsEnabled.Value);
            data.SetBool("VoiceCommandsEnabled", VoiceCommandsEnabled.Value);

            data.SetBool("PowerToolsSetting", PowerToolsSetting.Value);
            data.SetBool("DefaultRoomMute", DefaultRoomMute.Value);
            data.SetBool("ChatNotificationSetting", ChatNotificationSetting.Value);
            data.SetBool("PartSelectNotificationSetting", PartSelectNotificationSetting.Value);
            data.SetBool("TranslationInProgressSetting", TranslationInProgressSetting.Value);
            data.SetBool("ShowErrorsSetting", ShowErrorsSetting.Value);
            data.SetBool("RemotelyMutedSetting", RemotelyMutedSetting.Value);
            data.SetBool("MeasurementNotificationSetting", MeasurementNotificationSetting.Value);

            data.SetBool("ShowAdvancedMaterialOptions", ShowAdvancedMaterialOptions.Value);
            data.SetBool("ShowAdvancedPropertyOptions", ShowAdvancedPropertyOptions.Value);
            data.SetBool("ShowPropertiesConsole", ShowPropertiesConsole.Value);
            data.SetBool("ShowFollowers", ShowFollowers.Value);
            data.SetBool("ShowReadonlyPropertyValues", ShowReadonlyPropertyValues.Value);

            data.SetBool("Tooltips", Tooltips.Value);

            data.SetBool("ScreenSoundOn", ScreenSoundOn.Value);
            data.SetBool("SpatialSoundOn", SpatialSoundOn.Value);

            data.SetBool("MoCapOn", false);

            data.SetFloat("Volume", Volume.Value);
            data.SetBool("VolumeMuted", VolumeMuted.Value);

            data.SetString("Token", SavedToken.Value);
            data.SetString("StoredBrowserCookies", StoredBrowserCookies.Value);
            data.SetBool("VerboseLogging", VerboseLogging.Value);

            data.SetString("VideoCameraInputDeviceSelection", VideoCameraInputDeviceSelection.Value);
            data.SetString("AudioInputDeviceSelection", AudioInputDeviceSelection.Value);
            data.SetString("AudioOutputDeviceSelection", AudioOutputDeviceSelection.Value);

            data.SetFloat("TooltipDisplayTime", TooltipDisplayTime.Value);

            // Enums are written as member names, which the loaders parse back.
            data.SetString("GraphicSettingSelection", GraphicSettingSelection.Value.ToString());
            data.SetString("GridUnits", GridUnits.Value.ToString());
            data.SetBool("FirstTimeOpeningApp", FirstTimeOpeningApp.Value);
            data.SetBool("XRMicFloatingButton", XRMicFloatingButton.Value);
            data.SetBool("XRMainMenuFloatingButton", XRMainMenuFloatingButton.Value);
            data.SetBool("AlwaysOpenWelcomeScreen", AlwaysOpenWelcomeScreen.Value);
            data.SetBool("AlwaysOpenControlsScreen", AlwaysOpenControlsScreen.Value);
            data.SetString("ColorScheme", Scheme.Value.ToString());
            data.SetBool("SideButtonsSlide", SideButtonsSlide.Value);
            data.SetString("DesktopMovementState", DesktopMovementState.Value.ToString());
            data.SetString("VrMovementState", VrMovementState.Value.ToString());
            data.SetString("TurnDegrees", TurnDegrees.Value.ToString());
            data.SetBool("TeleportWithLine", TeleportWithLine.Value);
            data.SetBool("JumpTeleport", JumpTeleport.Value);
            data.SetFloat("Tilt5TrackerAngle", Tilt5TrackerAngle.Value);
            data.SetBool("PointerHandedness", PointerHandedness.Value);
            // An empty string here loads back as a new empty memory, since the constructor treats
            // blank text that way.
            data.SetString("AudioLevelsMemory", AudioLevelsMemory?.WriteToBase64StringVersioned() ?? "");
            data.SetString("LastValidGuestName", LastValidGuestName.Value);
            data.SetString("LastValidGuestEmail", LastValidGuestEmail.Value);
            data.SetString("PreviousUserEmails", PreviousUserEmails.Value);
            data.SetString("XRLoader", XRLoader.Value);
            data.SetFloat("ShoulderOffset", ShoulderOffset.Value);
            data.SetFloat("FieldOfView", FieldOfView.Value);
            data.SetFloat("MovementSpeed", MovementSpeed.Value);
            data.SetFloat("ShiftDownSpeed", ShiftDownSpeed.Value);
            data.SetColor("TranscriptionFontColor", TranscriptionFontColor.Value);
            data.SetInt("TranscriptionUIFontSize", TranscriptionUIFontSize.Value);
            data.SetFloat("TranscriptionCaptionDuration", TranscriptionCaptionDuration.Value);
            data.SetInt("TranscriptionLineCountDesktop", TranscriptionLineCountDesktop.Value);
            data.SetInt("TranscriptionLineCountSpatial", TranscriptionLineCountSpatial.Value);
            data.SetColor("TranscriptionBackgroundColor", TranscriptionBackgroundColor.Value);
            data.SetBool("TranscriptionShowOriginalText", TranscriptionShowOriginalText.Value);
            data.SetFloat("TranscriptionVrHudDistanceFromEyes", TranscriptionVrHudDistanceFromEyes.Value);
            data.SetInt("TranscriptionMobileUIFontSize", TranscriptionMobileUIFontSize.Value);

            // A single save follows all the writes, so each change costs one flush of the whole
            // group.
            data.Save();
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Only ResaveSessionPrefs consults this flag.
        /// </summary>
        public bool TransientSettingsMode { get; set; }

        /// <summary>
        /// Prefixes the user-domain form of ApiEndpoint with a scheme chosen by UseSsl. Since
        /// ApiEndpoint is rebuilt on each access, the result follows the current server settings.
        /// </summary>
        public string BrowserServerEndpointRoot
        {
            get
            {
                string endpointString = ApiEndpoint?.ToUserDomainString() ?? "nil";

                if (ApiEndpoint.UseSsl)
                {
                    return $"https://{endpointString}";
                }

                return $"http://{endpointString}";
            }
        }

        /// <summary>
        /// Works like BrowserServerEndpointRoot except when the customer subdomain is localhost. In
        /// that case the raw server string is used, and a server with one numeric port gets that
        /// port plus 4080; for example, localhost:4000 becomes localhost:8080. A server with more
        /// than one colon or a non-numeric port falls back to the raw server with a scheme.
        /// </summary>
        public string UserPortalServerEndpointRoot
        {
            get
            {
                string endpointString = ApiEndpoint?.ToUserDomainString() ?? "nil";
                if (ApiEndpoint?.CustomerSubDomain == "localhost")
                {
                    //For some reason, local dev setup expects you to send the userportal on a different port..?

                    if (ApiEndpoint.Server.Contains(":"))
                    {
                        var split = ApiEndpoint.Server.Split(':');

                        // Splitting on ':' gives exactly two parts only for host:port. The shifted
                        // form is returned as host:port with no http or https prefix.
                        if (split.Length == 2 && int.TryParse(split[1], out int port))
                        {
                            return $"{split[0]}:{port + 4080}";
                        }
                        else if (split.Length == 1)
                        {
                            return $"{split[0]}:8080";
                        }
                    }

                    endpointString = ApiEndpoint.Server;
                }

                if (ApiEndpoint.UseSsl)
                {
                    return $"https://{endpointString}";
                }

                return $"http://{endpointString}";
            }
        }

        /// <summary>
        /// The endpoint is built afresh on every read. In local mode it is parsed from
        /// ServerHostname alone and the subdomain is ignored; otherwise the subdomain and hostname
        /// are combined. Either way, the current Token, not SavedToken, is attached.
        /// </summary>
        public RestApiEndpoint ApiEndpoint
        {
            get
            {
                if (LocalModeLogin.Value)
                {
                    return RestApiEndpoint.ParseFromHostname(ServerHostname.Value).WithAuthorization(Token.Value);
                }

                return RestApiEndpoint.FromUserInterfacePair(ServerCustomerSubdomain.Value, ServerHostname.Value)
                                      .WithAuthorization(Token.Value);
            }
        }

        #endregion
    }
}
