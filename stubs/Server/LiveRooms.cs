// Stands in for the Velletra server's live room socket (/api/live/{room}/v2): on connect the
// room's journal and users; journal entries appended in arrival order and handed on to everyone;
// transients handed on but not stored unless asked; joins and leaves announced. What a member says
// goes to the transcription stand-in (Transcription).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Microsoft.AspNetCore.Http;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Server
{
    public class LiveRooms
    {
        private class Conn
        {
            public SocketSender Out;
            public string RoomId;
            public LiveApiUser User;
        }

        private readonly ServerState state;
        private readonly List<Conn> conns = new List<Conn>();
        private readonly Dictionary<string, List<TransientEntry>> stored = new Dictionary<string, List<TransientEntry>>();

        public LiveRooms(ServerState state)
        {
            this.state = state;
            Transcription = new Transcription(state);
        }

        /// <summary>The spaces' transcription service, to which what a member says is handed.</summary>
        public readonly Transcription Transcription;

        public string[] ConnectionsIn(string roomId) => conns.Where(c => c.RoomId == roomId).Select(c => c.User.ConnectionId).ToArray();

        /// <summary>The spaces the user is connected to now.</summary>
        public string[] RoomsOf(string userId) => conns.Where(c => c.User.UserId == userId).Select(c => c.RoomId).Distinct().ToArray();

        /// <summary>Appends the entry to the space's journal and hands it to everyone there (under the state's lock).</summary>
        public void Post(string roomId, JournalEntry entry)
        {
            var room = state.Data.Room(roomId);
            room.journal.Add(Convert.ToBase64String(entry.ToByteArray()));
            room.modifiedAt = DateTime.UtcNow;
            Broadcast(roomId, new LiveApiServerMessage { Entry = entry });
        }

        private static void Send(Conn c, LiveApiServerMessage m) => c.Out.Send(m.ToByteArray());

        private void Broadcast(string roomId, LiveApiServerMessage m, Conn except = null)
        {
            foreach (var c in conns.Where(c => c.RoomId == roomId && c != except).ToList())
                Send(c, m);
        }

        /// <summary>Drops every connection (the server is stopping).</summary>
        public void AbortAll()
        {
            lock (state.Lock)
            {
                foreach (var c in conns)
                    c.Out.Socket.Abort();
            }
        }

        public async Task Serve(HttpContext ctx, string roomId)
        {
            var socket = await ctx.WebSockets.AcceptWebSocketAsync();
            var c = new Conn { Out = new SocketSender(socket, WebSocketMessageType.Binary), RoomId = roomId };
            string refusal = null;
            lock (state.Lock)
            {
                var user = state.Caller(ctx);
                var room = state.Data.Room(roomId);
                var permission = state.PermissionIn(room, user?._id);
                if (user == null)
                    refusal = "Not logged in.";
                else if (room == null)
                    refusal = "No such space.";
                else if (permission == null)
                    refusal = "You are not a member of this space.";
                if (refusal == null)
                {
                    c.User = new LiveApiUser { ConnectionId = ServerData.NewId(), UserId = user._id, Permission = permission, Profile = ServerData.Public(user).ToPb(), DeviceId = ctx.Request.Query["DeviceId"].FirstOrDefault() ?? "", DeviceMode = ctx.Request.Query["DeviceMode"].FirstOrDefault() ?? "" };
                    room.members[user._id].lastAccess = DateTime.UtcNow;
                    conns.Add(c);
                    var w = new LiveApiServerMessage.Types.Welcome
                    {
                        Room = new RoomMetadata { Id = room._id, Name = room.name ?? "", Access = System.Enum.TryParse(room.access, true, out RoomMetadata.Types.RoomAccess a) ? a : RoomMetadata.Types.RoomAccess.Public },
                        LocalUser = c.User,
                        ServerTime = Timestamp.FromDateTime(DateTime.UtcNow),
                    };
                    w.Users.AddRange(conns.Where(x => x.RoomId == roomId).Select(x => x.User));
                    w.Journal.AddRange(room.journal.Select(e => JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e))));
                    if (stored.TryGetValue(roomId, out var st))
                        w.StoredTransients.AddRange(st);
                    Send(c, new LiveApiServerMessage { Welcome = w });
                    Broadcast(roomId, new LiveApiServerMessage { UserJoined = c.User }, c);
                }
                else
                {
                    Send(c, new LiveApiServerMessage { Error = refusal });
                }
            }

            if (refusal != null)
            {
                await c.Out.CompleteAsync();
                await socket.CloseAsync(WebSocketCloseStatus.PolicyViolation, refusal, CancellationToken.None);
                return;
            }
            state.Notify?.Changed("room", roomId);

            var buffer = new byte[64 * 1024];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    using (var ms = new MemoryStream())
                    {
                        WebSocketReceiveResult r;
                        do
                        {
                            r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                            if (r.MessageType == WebSocketMessageType.Close)
                            {
                                await c.Out.CompleteAsync();
                                if (socket.State == WebSocketState.CloseReceived)
                                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                                return;
                            }
                            ms.Write(buffer, 0, r.Count);
                        }
                        while (!r.EndOfMessage);
                        Handle(c, LiveApiClientMessage.Parser.ParseFrom(ms.ToArray()));
                    }
                }
            }
            catch (Exception e) when (e is WebSocketException || e is InvalidProtocolBufferException)
            {
            }
            finally
            {
                lock (state.Lock)
                {
                    conns.Remove(c);
                    Broadcast(roomId, new LiveApiServerMessage { UserLeft = c.User.ConnectionId });
                }
                _ = c.Out.CompleteAsync();
                state.Notify?.Changed("room", roomId);
            }
        }

        private void Handle(Conn c, LiveApiClientMessage m)
        {
            lock (state.Lock)
            {
                switch (m.MsgCase)
                {
                    case LiveApiClientMessage.MsgOneofCase.PostEntry:
                        if (c.User.Permission == "Viewer")
                        {
                            Send(c, new LiveApiServerMessage { Error = "Viewers may not change this space." });
                            return;
                        }
                        Post(c.RoomId, new JournalEntry
                        {
                            Id = ServerData.NewId(), Op = m.PostEntry.Op, UserId = c.User.UserId, ConnectionId = c.User.ConnectionId,
                            Time = Timestamp.FromDateTime(DateTime.UtcNow), ConsumedId = m.PostEntry.ConsumedId,
                        });
                        break;
                    case LiveApiClientMessage.MsgOneofCase.PostTransient:
                        var t = new TransientEntry { ConnectionId = c.User.ConnectionId, Time = Timestamp.FromDateTime(DateTime.UtcNow), Ev = m.PostTransient.Ev };
                        var placing = t.Ev.Operation?.CreateObject?.ObjectType;
                        var placed = placing?.Id?.ContentId ?? placing?.Asset?.ContentId;
                        if (!string.IsNullOrEmpty(placed))
                        {
                            if (!state.Previewed.TryGetValue(c.RoomId, out var shown))
                                state.Previewed[c.RoomId] = shown = new HashSet<string>();
                            shown.Add(placed);
                        }
                        if (m.PostTransient.Store)
                        {
                            if (!stored.TryGetValue(c.RoomId, out var list))
                                stored[c.RoomId] = list = new List<TransientEntry>();
                            // One stored transient of each kind per sender: the latest.
                            list.RemoveAll(x => x.ConnectionId == t.ConnectionId && x.Ev.EvCase == t.Ev.EvCase);
                            list.Add(t);
                        }
                        Broadcast(c.RoomId, new LiveApiServerMessage { Transient = t }, m.PostTransient.Echo ? null : c);
                        break;
                    case LiveApiClientMessage.MsgOneofCase.Profile:
                        c.User.Profile = m.Profile;
                        Broadcast(c.RoomId, new LiveApiServerMessage { UserUpdated = c.User });
                        break;
                    case LiveApiClientMessage.MsgOneofCase.Rtc:
                        c.User.Muted = m.Rtc.Muted;
                        c.User.Presenting = m.Rtc.Presenting;
                        c.User.Camera = m.Rtc.Camera;
                        Broadcast(c.RoomId, new LiveApiServerMessage { UserUpdated = c.User });
                        break;
                    case LiveApiClientMessage.MsgOneofCase.Claims:
                        c.User.ClaimedObjects.Clear();
                        c.User.ClaimedObjects.AddRange(m.Claims.Ids);
                        Broadcast(c.RoomId, new LiveApiServerMessage { UserUpdated = c.User });
                        break;
                }
            }
        }
    }
}
