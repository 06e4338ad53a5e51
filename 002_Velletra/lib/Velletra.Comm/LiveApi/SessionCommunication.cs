/*
 * Keeps one room's live link. A socket from the factory feeds OnData, OnStatus and OnError, and
 * the server's welcome fills in the room, the users and the journal before anything may be sent.
 * journalCount lets a later welcome hand on only entries not yet passed on. A failed link that had
 * been welcomed, or a failed retry, is reopened after a delay on the scheduler until MaxAttempts
 * is reached. Journal entries posted while unwelcomed wait in unsent and go out after the next
 * welcome. Initialize must come first; Shutdown stops the link and cancels any pending retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Velletra.Base.Core;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>
    /// The connection to one room's live socket. On connecting the server sends the room, the
    /// local user, the users present and the journal; afterwards journal entries, transients and
    /// users joining or leaving. A dropped link is connected again (<see cref="ServerMaintained"/>);
    /// entries the server already handed over are not handed on twice. Events are raised on the
    /// scheduler's thread.
    /// </summary>
    public class SessionCommunication : ISessionCommunication
    {
        private readonly Func<ISessionWebsocketRaw> socketFactory;
        private readonly IScheduler scheduler;
        /// <summary>
        /// The current socket, or null after CloseSocket; Shutdown checks it to tell whether
        /// anything is open.
        /// </summary>
        private ISessionWebsocketRaw socket;
        /// <summary>
        /// Last error text from the socket or the server, used as the reason in ClosedEvent; Open
        /// clears it for each new socket.
        /// </summary>
        private string lastError;
        /// <summary>
        /// True from the server's welcome until the next failure; Send drops messages while it is
        /// false.
        /// </summary>
        private bool welcomed;
        /// <summary>
        /// Set by the first welcome after Initialize. It decides whether a welcome hands over the
        /// whole journal or only its new tail, and whether a failed link is retried.
        /// </summary>
        private bool everWelcomed;
        /// <summary>
        /// Number of journal entries already handed on. For example, a welcome with 10 entries sets
        /// it to 10, two live entries make it 12, and a later welcome with 15 entries hands on only
        /// the last 3.
        /// </summary>
        private int journalCount;
        private RestApiEndpoint endpoint;
        /// <summary>
        /// The pending scheduled Reconnect. Shutdown and Reconnect both cancel it, so at most one
        /// waits at a time.
        /// </summary>
        private IScheduledHandle retry;
        /// <summary>
        /// Journal entries posted while not welcomed, sent in posting order after the next welcome.
        /// </summary>
        private readonly List<LiveApiClientMessage> unsent = new List<LiveApiClientMessage>();
        /// <summary>
        /// Running number for CreateNewUniqueObjectId; Initialize doesn't reset it.
        /// </summary>
        private int uniqueIdCounter;

        private readonly NotifyList<ISessionCommunicationRemoteUser> connectedUsers = new NotifyList<ISessionCommunicationRemoteUser>();
        private readonly Setting<ISessionCommunicationLocalUser> localCommUser = new Setting<ISessionCommunicationLocalUser>();
        private readonly Setting<ConnectionStatusEnum> serverConnectionStatus = new Setting<ConnectionStatusEnum>(ConnectionStatusEnum.Disconnected);
        private readonly Setting<RoomMetadata> connectedRoom = new Setting<RoomMetadata>();

        public SessionCommunication(Func<ISessionWebsocketRaw> socketFactory, IScheduler scheduler)
        {
            this.socketFactory = socketFactory;
            this.scheduler = scheduler;
        }

        public event Action<SessionClosedEventArgs> ClosedEvent;
        public event Action<TransientEntry> TransientEvent;
        public event Action<GenericMessage.Types.V1.Types.Category, string> GenericMessageEvent;
        public event Action<string> ErrorEvent;
        public event Action SocketDeadEvent;
        /// <summary>The room's journal as it stood when this client connected.</summary>
        public event Action<IReadOnlyList<JournalEntry>> JournalReceivedEvent;
        /// <summary>A journal entry appended after connecting (including this client's own, as the server ordered them).</summary>
        public event Action<JournalEntry> JournalEntryEvent;

        public string SessionId { get; private set; }
        public ServerMaintainedConnection ServerMaintained { get; } = new ServerMaintainedConnection();
        public IReadonlyNotifyList<ISessionCommunicationRemoteUser> ConnectedUsers => connectedUsers;
        public IReadonlySetting<ISessionCommunicationLocalUser> LocalCommUser => localCommUser;
        public IReadonlySetting<ConnectionStatusEnum> ServerConnectionStatus => serverConnectionStatus;
        public IReadonlySetting<RoomMetadata> ConnectedRoom => connectedRoom;
        /// <summary>Server time minus local time, measured at connecting.</summary>
        public TimeSpan ServerTimeOffset { get; private set; }
        /// <summary>Transients the server kept for the room, as handed over on connecting.</summary>
        public IReadOnlyList<TransientEntry> StoredTransients { get; private set; } = new List<TransientEntry>();

        public void Initialize(RestApiEndpoint ep, string sessionId)
        {
            // Closes any earlier socket and pending retry first, so calling Initialize again
            // starts a fresh session.
            Shutdown();
            SessionId = sessionId;
            endpoint = ep;
            // Per-session state is reset so that a new room gets its full journal on welcome and
            // retry counting starts from zero.
            everWelcomed = false;
            journalCount = 0;
            unsent.Clear();
            ServerMaintained.Attempt = 0;
            // Lets ServerMaintained start an attempt at once; Shutdown clears it again.
            ServerMaintained.ForceAttempt = () => Reconnect();
            Open();
        }

        private void Open()
        {
            // Each new socket starts unwelcomed and unrefused, with no error carried over from the
            // last one.
            lastError = null;
            refused = false;
            welcomed = false;
            socket = socketFactory();
            // Handlers are attached before the socket is started, so its first status and errors
            // reach this class.
            socket.DataReceivedEvent += OnData;
            socket.StatusChangedEvent += OnStatus;
            socket.ErrorEvent += OnError;
            socket.Initialize(endpoint, SessionId);
        }

        private void CloseSocket()
        {
            if (socket == null)
                return;
            var s = socket;
            socket = null;
            // Handlers are removed before Shutdown, so a status the old socket raises while
            // closing can't reach OnStatus and schedule another retry.
            s.DataReceivedEvent -= OnData;
            s.StatusChangedEvent -= OnStatus;
            s.ErrorEvent -= OnError;
            s.Shutdown();
        }

        public void Shutdown()
        {
            retry?.Cancel();
            retry = null;
            ServerMaintained.ForceAttempt = null;
            // With no open socket there is nothing more to reset, and users and status are left as
            // they are.
            if (socket == null)
                return;
            CloseSocket();
            ClearUsers();
            serverConnectionStatus.Value = ConnectionStatusEnum.Disconnected;
        }

        /// <summary>Opens the link again now (the next attempt of <see cref="ServerMaintained"/>).</summary>
        private void Reconnect()
        {
            retry?.Cancel();
            retry = null;
            // Without an endpoint there is nothing to connect to, which is the case before any
            // Initialize.
            if (endpoint == null)
                return;
            CloseSocket();
            // Attempt counts retries since the last welcome. HandleWelcome sets it back to 0, and
            // OnStatus compares it with MaxAttempts.
            ServerMaintained.Attempt++;
            ServerMaintained.RaiseAttempt(ServerMaintained.Attempt);
            serverConnectionStatus.Value = ConnectionStatusEnum.SettingUp;
            Open();
        }

        /// <summary>
        /// An id no other client makes: this connection's id and a running number (e.g.
        /// "3f2a...-17"). Before connecting, a random id stands in for the connection.
        /// </summary>
        public string CreateNewUniqueObjectId()
        {
            // The local user's ConnectionId comes from the welcome. Before that, every call makes
            // a new Guid, so ids made before connecting don't share a prefix.
            var prefix = localCommUser.Value?.ConnectionId ?? Guid.NewGuid().ToString("N");
            // Pre-increment, so the first id ends in -1.
            return $"{prefix}-{++uniqueIdCounter}";
        }

        private void ClearUsers()
        {
            connectedUsers.Clear();
            localCommUser.Value = null;
        }

        private void Send(LiveApiClientMessage msg)
        {
            // Messages sent while not welcomed are dropped here; only SendJournalEntry queues them
            // instead.
            if (welcomed)
                socket?.Send(msg.ToByteArray());
        }

        /// <summary>
        /// Hands a transient event to everyone in the room. <paramref name="store"/> asks the
        /// server to keep it for later joiners; <paramref name="echo"/> to send it back here too.
        /// </summary>
        public void SendTransientEvent(TransientEvent ev, bool store, bool echo)
        {
            Send(new LiveApiClientMessage { PostTransient = new LiveApiClientMessage.Types.PostTransient { Ev = ev, Store = store, Echo = echo } });
        }

        /// <summary>Appends an operation to the room's journal; <paramref name="consumedId"/> names the transient it replaces.</summary>
        public void SendJournalEntry(Operation op, string consumedId)
        {
            // A null consumed id is sent as an empty string, since Google.Protobuf string fields
            // reject null.
            var msg = new LiveApiClientMessage { PostEntry = new LiveApiClientMessage.Types.PostEntry { Op = op, ConsumedId = consumedId ?? "" } };
            if (welcomed)
            {
                Send(msg);
                return;
            }
            // Kept until the link is up again.
            unsent.Add(msg);
            // Reports how many entries are waiting; HandleWelcome reports 0 once they have been
            // sent.
            ServerMaintained.RaiseUnsent(unsent.Count);
        }

        /// <summary>
        /// Set when the server sends an error before its welcome. The next failure is then final
        /// and not retried.
        /// </summary>
        private bool refused;

        private void OnError(string err)
        {
            lastError = err;
            ErrorEvent?.Invoke(err);
        }

        private void OnStatus(ConnectionStatusEnum status)
        {
            if (status == ConnectionStatusEnum.Failed)
            {
                // Read before it is cleared, so SocketDeadEvent fires only for a link that had
                // been welcomed.
                bool wasConnected = welcomed;
                welcomed = false;
                ClearUsers();
                if (wasConnected)
                    SocketDeadEvent?.Invoke();
                // A link that worked and dropped (or a retry of one) is tried again; a refusal is final.
                if ((everWelcomed || ServerMaintained.Attempt > 0) && !refused)
                {
                    // For example, after the first drop Attempt is 0, so the delay is
                    // DelayBefore(1), and Reconnect then makes Attempt 1.
                    if (ServerMaintained.Attempt < ServerMaintainedConnection.MaxAttempts)
                    {
                        var delay = ServerMaintainedConnection.DelayBefore(ServerMaintained.Attempt + 1);
                        serverConnectionStatus.Value = ConnectionStatusEnum.Failed;
                        ServerMaintained.RaiseFail(delay);
                        // Reconnect runs later on the scheduler; the handle lets Shutdown or a
                        // forced attempt cancel it.
                        retry = scheduler.InsertTask(delay, Reconnect, "SessionReconnect");
                        return;
                    }
                    // All attempts are used up: the session ends, with a default reason when no
                    // error text came in.
                    serverConnectionStatus.Value = ConnectionStatusEnum.RetriesFailed;
                    ServerMaintained.RaiseFinalFail();
                    ClosedEvent?.Invoke(new SessionClosedEventArgs(false, lastError ?? "The connection to the space was lost."));
                    return;
                }
                // The first connection was never welcomed, or it was refused, so the session
                // closes at once with whatever error came in.
                serverConnectionStatus.Value = ConnectionStatusEnum.Failed;
                ClosedEvent?.Invoke(new SessionClosedEventArgs(false, lastError));
                return;
            }
            // Running means the socket is open; Connected waits for the server's welcome.
            serverConnectionStatus.Value = status == ConnectionStatusEnum.Running ? ConnectionStatusEnum.SettingUp : status;
        }

        private void OnData(byte[] data)
        {
            LiveApiServerMessage msg;
            try
            {
                // An unreadable frame is dropped with a warning and doesn't end the session.
                msg = LiveApiServerMessage.Parser.ParseFrom(data);
            }
            catch (InvalidProtocolBufferException e)
            {
                DebugOutput.Warning($"Unreadable live message: {e.Message}");
                return;
            }

            switch (msg.MsgCase)
            {
                case LiveApiServerMessage.MsgOneofCase.Welcome:
                    HandleWelcome(msg.Welcome);
                    break;
                case LiveApiServerMessage.MsgOneofCase.Entry:
                    // Each live entry adds to journalCount, so a later welcome skips it.
                    journalCount++;
                    JournalEntryEvent?.Invoke(msg.Entry);
                    break;
                case LiveApiServerMessage.MsgOneofCase.Transient:
                    HandleTransient(msg.Transient);
                    break;
                case LiveApiServerMessage.MsgOneofCase.UserJoined:
                case LiveApiServerMessage.MsgOneofCase.UserUpdated:
                    // Joined and updated users take the same path: added if the connection is
                    // unknown, otherwise updated in place.
                    AddOrUpdateUser(msg.MsgCase == LiveApiServerMessage.MsgOneofCase.UserJoined ? msg.UserJoined : msg.UserUpdated);
                    break;
                case LiveApiServerMessage.MsgOneofCase.UserLeft:
                    // UserLeft carries only the connection id of the user who left.
                    connectedUsers.RemoveAll(u => u.ConnectionId == msg.UserLeft);
                    break;
                case LiveApiServerMessage.MsgOneofCase.Generic:
                    // Without a V1 part, the category is its default and the message is null.
                    GenericMessageEvent?.Invoke(msg.Generic.V1?.Category ?? default, msg.Generic.V1?.Message);
                    break;
                case LiveApiServerMessage.MsgOneofCase.Error:
                    // An error before the welcome is the server refusing the connection.
                    refused |= !welcomed;
                    OnError(msg.Error);
                    break;
            }
        }

        private void HandleWelcome(LiveApiServerMessage.Types.Welcome w)
        {
            // The offset is server time minus local time; for example, server 12:00:05 against
            // local 12:00:00 gives +5 s. It keeps its earlier value when the welcome has no time.
            if (w.ServerTime != null)
                ServerTimeOffset = w.ServerTime.ToDateTime() - DateTime.UtcNow;
            connectedRoom.Value = w.Room;
            StoredTransients = w.StoredTransients.ToList();
            // Users from any earlier connection are cleared, since the welcome lists everyone
            // present now.
            ClearUsers();
            var lu = w.LocalUser;
            var local = new SessionUser(lu.UserId, lu.ConnectionId, lu.Profile) { permission = SessionUser.ParsePermission(lu.Permission) };
            local.SetDevice(lu);
            // The local user sends through this class's Send, so its updates are dropped while the
            // link is not welcomed.
            localCommUser.Value = new SessionCommunicationLocalUser(local, Send);
            // The local connection is skipped so that it isn't listed among the remote users.
            foreach (var u in w.Users.Where(u => u.ConnectionId != lu.ConnectionId))
                AddOrUpdateUser(u);
            // Must be set before unsent is flushed below, since Send drops messages while
            // unwelcomed.
            welcomed = true;
            refused = false;
            serverConnectionStatus.Value = ConnectionStatusEnum.Connected;
            if (!everWelcomed)
            {
                everWelcomed = true;
                // Entries in the initial journal count as handed on, so a later welcome skips
                // them.
                journalCount = w.Journal.Count;
                JournalReceivedEvent?.Invoke(w.Journal.ToList());
            }
            else
            {
                // Connected again: only what was added while away is new.
                ServerMaintained.Attempt = 0;
                ServerMaintained.RaiseSuccess();
                // Entries past journalCount were added while away. For example, journalCount 12
                // and a journal of 15 hand on the last three.
                foreach (var e in w.Journal.Skip(journalCount).ToList())
                {
                    journalCount++;
                    JournalEntryEvent?.Invoke(e);
                }
            }
            if (unsent.Count > 0)
            {
                // Queued entries go out in the order they were posted.
                unsent.ForEach(Send);
                unsent.Clear();
                ServerMaintained.RaiseUnsent(0);
            }
            // Stored transients are replayed after the users are listed, so co-presence lands on
            // the right remote users and TransientEvent fires for each.
            foreach (var t in StoredTransients)
                HandleTransient(t);
        }

        private void AddOrUpdateUser(LiveApiUser u)
        {
            // An update about this client's own connection changes only its permission.
            if (u.ConnectionId == localCommUser.Value?.ConnectionId)
            {
                localCommUser.Value.User.permission = SessionUser.ParsePermission(u.Permission);
                return;
            }
            // Users are matched by connection id, so one UserId connected twice appears as two
            // entries.
            var existing = connectedUsers.OfType<SessionCommunicationRemoteUser>().FirstOrDefault(x => x.ConnectionId == u.ConnectionId);
            if (existing != null)
                existing.Update(u);
            else
                connectedUsers.Add(new SessionCommunicationRemoteUser(u));
        }

        private void HandleTransient(TransientEntry t)
        {
            // Co-presence from a known remote user is stored on that user, while transients of
            // every kind still raise TransientEvent.
            if (t.Ev?.EvCase == LiveTypes.TransientEvent.EvOneofCase.CoPresence)
            {
                var from = connectedUsers.OfType<SessionCommunicationRemoteUser>().FirstOrDefault(x => x.ConnectionId == t.ConnectionId);
                if (from != null)
                    from.latestCoPresence.Value = LocalTypes.CoPresenceLive.FromPb(t.Ev.CoPresence);
            }
            TransientEvent?.Invoke(t);
        }
    }
}
