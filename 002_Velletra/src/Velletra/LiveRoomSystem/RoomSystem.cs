/*
 * Builds a room's subsystems around one SessionCommunication and one property tree. The journal
 * feeds the tree, live ops and undo work on the journal, and scripts post their operations through
 * live ops. Connection events are subscribed in the constructor and routed to the journal, voice
 * and registered lifecycle hooks. InitializeConnection starts the connection. Shutdown, which can
 * run only once, unsubscribes, cancels live ops, stops scripts and voice, and closes the
 * connection, after which the object cannot connect again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.LiveRoomSystem.Systems;
using Velletra.RtcCommon;

namespace Velletra.LiveRoomSystem
{
    /// <summary>
    /// One room on this client: the live connection, the room's journal and property tree, the live
    /// operations and undo of the local user, the room's scripts and translations. Made when the user
    /// joins a room; <see cref="InitializeConnection"/> connects, and everything the server sends is taken
    /// in on the environment's scheduler thread.
    /// </summary>
    public class RoomSystem
    {
        /// <summary>
        /// May be null. Every voice call is guarded against that.
        /// </summary>
        private readonly IRtcContext rtcContext;
        private readonly RoomSystemOptions options;
        private readonly JournalRequestInfo journalRequest;
        private readonly SessionCommunication comm;
        private readonly List<IRoomSystemLifecycleHook> hooks = new List<IRoomSystemLifecycleHook>();
        private readonly Setting<ConnectedRoomInfo> connectedRoom = new Setting<ConnectedRoomInfo>();
        private readonly Setting<string> localConnectionId = new Setting<string>();
        private readonly CopresencePropertiesWriter copresenceWriter;
        /// <summary>
        /// True only between a LocalUserEnter and its LocalUserExit, so exits are never sent twice.
        /// </summary>
        private bool rtcEntered;
        /// <summary>
        /// Once true, InitializeConnection throws and Shutdown returns at once.
        /// </summary>
        private bool shutDown;
        /// <summary>
        /// The endpoint and room id are set only by InitializeConnection and are used by Translate.
        /// </summary>
        private RestApiEndpoint endpoint;
        private string roomId;

        public RoomSystem(IRtcContext rtcContext, RoomSystemEnvironment environment, RoomSystemOptions options,
            Func<ISessionWebsocketRaw> webSocketFactory, JournalRequestInfo journalRequest)
        {
            this.rtcContext = rtcContext;
            Environment = environment ?? throw new ArgumentNullException(nameof(environment));
            // Null options and journal requests fall back to defaults.
            this.options = options ?? new RoomSystemOptions();
            this.journalRequest = journalRequest ?? new JournalRequestInfo();

            comm = new SessionCommunication(webSocketFactory, environment.Scheduler);
            PropertiesRoot = new PropertySetManager();
            // The journal is built on the tree it updates. Live ops and undo are built on the
            // journal.
            LiveJournal = new LiveJournal(PropertiesRoot);
            // The user id is read at each call, so it is null until the local user is known.
            LiveOpsSys = new LiveOpsSystem(LiveJournal, new LiveOpsConnection(this), () => comm.LocalCommUser.Value?.User?.Id)
            {
                PermissionCheck = PermissionReason,
            };
            UndoRedoStack = new UndoRedoStack(LiveJournal);
            UserControlValuesHelper = new UserControlValuesHelper(PropertiesRoot, localConnectionId);
            // Script operations go through LiveOpsSys, so they meet the same PermissionCheck as
            // the user's own.
            ScriptSys = new ScriptingSystem(environment.Scheduler, PropertiesRoot, op => LiveOpsSys.Create(op).PostAndComplete(),
                environment.TriggerFactory, environment.RayTest, environment.UiConnector, environment.LinkFollower,
                environment.LoadingStatus, environment.DebugVisualizer);
            TranslationSystem = new TranslationRequestPipeline(Translate, LiveOpsSys);
            // Without the option the writer stays null, which Shutdown allows for.
            if (this.options.CopresenceToProperties)
                copresenceWriter = new CopresencePropertiesWriter(PropertiesRoot, comm);

            // Handlers are attached only after every member exists, since they use them.
            comm.JournalReceivedEvent += OnJournalReceived;
            comm.JournalEntryEvent += OnJournalEntry;
            comm.TransientEvent += OnTransient;
            comm.ErrorEvent += OnError;
            comm.ClosedEvent += OnClosed;
            comm.LocalCommUser.ChangedEvent += OnLocalUserChanged;
            comm.ServerConnectionStatus.ChangedEvent += OnStatusChanged;
            comm.ConnectedUsers.ItemRemovedEvent += OnUserLeft;
        }

        public RoomSystemEnvironment Environment { get; }

        /// <summary>The live connection to the room.</summary>
        public ISessionCommunication Comm => comm;

        public IReadonlySetting<ConnectedRoomInfo> ConnectedRoom => connectedRoom;

        /// <summary>The room's property tree (objects, assets, users, room settings).</summary>
        public PropertySetManager PropertiesRoot { get; }

        /// <summary>
        /// Every property set of the room's tree that carries an asset context (a material, texture,
        /// mesh, ... the engine supplies), keyed by its absolute id.
        /// </summary>
        public IEnumerable<KeyValuePair<PropertyId, PropertySetManager>> AssetContexts => WithAssetContexts(PropertiesRoot);

        static IEnumerable<KeyValuePair<PropertyId, PropertySetManager>> WithAssetContexts(PropertySetManager set)
        {
            // The set is yielded before its descendants (pre-order), checked through its container
            // contexts.
            if (set.ContainerContexts.Any(c => c is Velletra.Comm.Prop.ContainerContext.IBaseAssetPropertyContext))
                yield return new KeyValuePair<PropertyId, PropertySetManager>(set.AbsoluteId, set);
            // Each level's children are copied to a list before the lazy walk continues into them.
            foreach (var child in set.AllChildren.Values.ToList())
            {
                foreach (var found in WithAssetContexts(child))
                    yield return found;
            }
        }

        /// <summary>The generator kinds properties may be given in this room.</summary>
        public GeneratorFactorySet GeneratorFactories => PropertiesRoot.FactorySet;

        public LiveJournal LiveJournal { get; }

        public LiveOpsSystem LiveOpsSys { get; }

        public UndoRedoStack UndoRedoStack { get; }

        public ScriptingSystem ScriptSys { get; }

        public TranslationRequestPipeline TranslationSystem { get; }

        public UserControlValuesHelper UserControlValuesHelper { get; }

        public void RegisterLifecycleHook(IRoomSystemLifecycleHook hook)
        {
            // Null and already-registered hooks are ignored.
            if (hook != null && !hooks.Contains(hook))
                hooks.Add(hook);
        }

        public void UnregisterLifecycleHook(IRoomSystemLifecycleHook hook)
        {
            hooks.Remove(hook);
        }

        /// <summary>Connects to the room <paramref name="sessionId"/> on the endpoint's server.</summary>
        public void InitializeConnection(RestApiEndpoint endpoint, string sessionId)
        {
            if (shutDown)
                throw new InvalidOperationException("The room system has been shut down");
            this.endpoint = endpoint;
            roomId = sessionId;
            comm.Initialize(endpoint, sessionId);
        }

        /// <summary>Leaves the room: the connection, voice and the room's scripts stop.</summary>
        public void Shutdown()
        {
            if (shutDown)
                return;
            // The flag is set before anything else, so a re-entrant call returns.
            shutDown = true;
            comm.JournalReceivedEvent -= OnJournalReceived;
            comm.JournalEntryEvent -= OnJournalEntry;
            comm.TransientEvent -= OnTransient;
            comm.ErrorEvent -= OnError;
            comm.ClosedEvent -= OnClosed;
            comm.LocalCommUser.ChangedEvent -= OnLocalUserChanged;
            comm.ServerConnectionStatus.ChangedEvent -= OnStatusChanged;
            comm.ConnectedUsers.ItemRemovedEvent -= OnUserLeft;
            copresenceWriter?.Shutdown();
            // The handlers are copied before cancelling, so the loop never iterates the live
            // collection.
            foreach (var handler in LiveOpsSys.LiveHandlers.ToList())
                handler.Cancel();
            UndoRedoStack.Shutdown();
            ScriptSys.Shutdown();
            // Voice is left before the connection closes.
            ExitRtc();
            comm.Shutdown();
            hooks.Clear();
        }

        // ---- the connection's events ----

        private void OnStatusChanged(ConnectionStatusEnum status, ConnectionStatusEnum old)
        {
            if (status == ConnectionStatusEnum.Connected)
            {
                // The room info is taken only on Connected and is null when the connection has
                // none. Other statuses keep the last value.
                connectedRoom.Value = comm.ConnectedRoom.Value == null ? null : new ConnectedRoomInfo(comm.ConnectedRoom.Value);
                ForHooks(h => h.OnConnected());
            }
        }

        private void OnLocalUserChanged(ISessionCommunicationLocalUser user, ISessionCommunicationLocalUser old)
        {
            // The previous user's mute subscription is dropped so only the current user drives
            // self-muting.
            if (old != null)
                old.Rtc.Muted.ChangedEvent -= OnMutedChanged;
            localConnectionId.Value = user?.ConnectionId;
            if (user != null)
                LiveJournal.LocalConnectionId.Value = user.ConnectionId;

            // Leaving voice before re-entering keeps one voice presence per local user.
            ExitRtc();
            if (user != null && rtcContext != null)
            {
                rtcContext.LocalUserEnter(user.ConnectionId, user.User.Id, user.ConnectionId, null, RtcModeEnum.Secondary, RtcModeEnum.Secondary);
                rtcContext.SetSelfMuting(user.Rtc.Muted.Value);
                user.Rtc.Muted.ChangedEvent += OnMutedChanged;
                rtcEntered = true;
            }
            // Hooks hear of the change even when the user becomes null.
            ForHooks(h => h.OnLocalUserInfo(user));
        }

        private void OnMutedChanged(bool muted, bool old)
        {
            rtcContext?.SetSelfMuting(muted);
        }

        private void ExitRtc()
        {
            if (!rtcEntered)
                return;
            rtcEntered = false;
            rtcContext.LocalUserExit();
        }

        private void OnJournalReceived(IReadOnlyList<JournalEntry> journal)
        {
            ForHooks(h => h.OnJournalBeginningProcessing());
            // Playback clocks in the journal run from their entries' server times, so the clock offset comes first.
            LiveJournal.NoteServerClockOffset(comm.ServerTimeOffset);
            LiveJournal.Load(journal);
            // Undo entries refer to the replaced journal, so they are dropped.
            UndoRedoStack.Clear();
            ForHooks(h => h.OnJournalReceived());
            // The transients kept for the room come after the journal, so they are previews of entries it has.
            if (!journalRequest.IncludeStoredTransients)
                return;
            foreach (var t in comm.StoredTransients)
                LiveJournal.RecvTransient(t);
        }

        private void OnJournalEntry(JournalEntry entry)
        {
            LiveJournal.RecvEntry(entry);
        }

        private void OnTransient(TransientEntry transient)
        {
            LiveJournal.RecvTransient(transient);
        }

        private void OnUserLeft(IReadonlyNotifyList<ISessionCommunicationRemoteUser> list, ISessionCommunicationRemoteUser user)
        {
            // A departed user's transient previews are removed from the journal.
            LiveJournal.ClearTransientsOf(user.ConnectionId);
        }

        private void OnError(string msg)
        {
            ForHooks(h => h.OnError(msg));
        }

        private void OnClosed(SessionClosedEventArgs args)
        {
            // Only voice stops here. Subscriptions and subsystems stay until Shutdown.
            ExitRtc();
            ForHooks(h => h.OnClosed());
        }

        private void ForHooks(Action<IRoomSystemLifecycleHook> call)
        {
            // A snapshot lets a hook unregister itself while being called.
            foreach (var hook in hooks.ToList())
                call(hook);
        }

        // ---- rules for the local user's operations ----

        private string PermissionReason(OpLive op)
        {
            var user = comm.LocalCommUser.Value?.User;
            // Viewers are refused before the operation is inspected.
            if (user != null && user.permission == SessionUser.PermissionLevel.Viewer)
                return "Viewers may not change this space.";
            // An update under the Default assignment changes a live property's configuration. It
            // is refused unless the room reports Configurable. Other assignments only override and
            // pass.
            if (op is OpPropertyUpdateLive p &&
                LiveJournalPropertiesBinding.AssignmentIdOf(p) == WellKnownAssignmentIds.Default &&
                options.LivePropertiesPermissiveness != ResponseLivePropertyCapabilities.Types.V1.Types.LivePropertyCapabilityEnum.Configurable)
                return "Live properties may only be overridden, not reconfigured, in this space.";
            // Null means the operation is allowed.
            return null;
        }

        /// <summary>Asks the room's server for the translation, with the endpoint the room connected through.</summary>
        private async Task<string> Translate(string text, string language)
        {
            // The endpoint and room id exist only after InitializeConnection.
            if (endpoint == null || roomId == null)
                throw new InvalidOperationException("The room is not connected");
            var translated = await new RoomTranslationCommunication(endpoint, Environment.NetworkRequestImpl)
                .PostTranslateAsync(roomId, new RoomTranslationCommunication.TranslationRequest { text = text, language = language });
            // A null response gives a null translation instead of an exception.
            return translated?.text;
        }

        /// <summary>The room connection as the live operations use it.</summary>
        private sealed class LiveOpsConnection : ILiveOpsConnection
        {
            private readonly RoomSystem owner;

            public LiveOpsConnection(RoomSystem owner)
            {
                this.owner = owner;
            }

            public string CannotSendReason
            {
                get
                {
                    // Leaving the room takes precedence over the connection status.
                    if (owner.shutDown)
                        return "The room has been left";
                    switch (owner.comm.ServerConnectionStatus.Value)
                    {
                        case ConnectionStatusEnum.Connected:
                            return null;
                        case ConnectionStatusEnum.ErrorMismatchedVersion:
                            return "This client's version does not match the server's";
                        default:
                            return "Not connected to the room";
                    }
                }
            }

            /// <summary>
            /// Both sends forward to the room's connection unchanged.
            /// </summary>
            public void SendJournalEntry(Operation op, string consumedId) => owner.comm.SendJournalEntry(op, consumedId);

            public void SendTransientEvent(TransientEvent ev, bool store, bool echoToSender) => owner.comm.SendTransientEvent(ev, store, echoToSender);
        }
    }
}
