// Stands in for the Velletra server's notify socket (/api/notify): sends users, spaces, content
// objects, roles, policies and products, and pushes every change as it happens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Server
{
    public class NotifyHub
    {
        private class Client
        {
            public SocketSender Out;
            public string UserId;
            public string ConnectionId = ServerData.NewId();
            public readonly HashSet<string> Topics = new HashSet<string>();
            public readonly HashSet<string> Ids = new HashSet<string>();
        }

        private readonly ServerState state;
        private readonly List<Client> clients = new List<Client>();

        public NotifyHub(ServerState state)
        {
            this.state = state;
        }

        private static NotifyMessage Msg(string type, string id, object data) => new NotifyMessage { type = type, id = id, data = data == null ? null : JToken.FromObject(data, JsonSerializer.Create(RestCommunicationBase.JsonSettings)) };

        private static void Send(Client c, NotifyMessage m) => c.Out.Send(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(m, RestCommunicationBase.JsonSettings)));

        /// <summary>Drops every connection (the server is stopping).</summary>
        public void AbortAll()
        {
            lock (state.Lock)
            {
                foreach (var c in clients)
                    c.Out.Socket.Abort();
            }
        }

        public async Task Serve(HttpContext ctx)
        {
            ServerUser user;
            lock (state.Lock)
                user = state.Caller(ctx);
            if (user == null)
            {
                ctx.Response.StatusCode = 401;
                return;
            }
            var socket = await ctx.WebSockets.AcceptWebSocketAsync();
            var c = new Client { Out = new SocketSender(socket, WebSocketMessageType.Text), UserId = user._id };
            lock (state.Lock)
            {
                var hello = new List<NotifyMessage>
                {
                    Msg(NotifyMessage.Self, user._id, new { connectionId = c.ConnectionId, user = ServerData.Public(user) }),
                    Msg(NotifyMessage.Customer, state.Data.customer._id, state.Data.customer),
                    Msg(NotifyMessage.ServerMeta, null, state.Data.serverMetadata),
                };
                hello.AddRange(state.Data.products.Select(p => Msg(NotifyMessage.Product, p.productId, p)));
                hello.ForEach(m => Send(c, m));
                clients.Add(c);
            }

            var buffer = new byte[64 * 1024];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var sb = new StringBuilder();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        if (r.MessageType == WebSocketMessageType.Close)
                        {
                            lock (state.Lock)
                                clients.Remove(c);
                            await c.Out.CompleteAsync();
                            if (socket.State == WebSocketState.CloseReceived)
                                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                            return;
                        }
                        sb.Append(Encoding.UTF8.GetString(buffer, 0, r.Count));
                    }
                    while (!r.EndOfMessage);
                    Answer(c, JsonConvert.DeserializeObject<NotifyMessage>(sb.ToString()));
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                lock (state.Lock)
                    clients.Remove(c);
                _ = c.Out.CompleteAsync();
            }
        }

        /// <summary>Sends the records a listen request asks for, as the user may see them.</summary>
        private void Answer(Client c, NotifyMessage req)
        {
            var list = new List<NotifyMessage>();
            lock (state.Lock)
            {
                var user = state.Data.User(c.UserId);
                var all = Records(req.listen, user).ToList();
                if (req.id == null)
                {
                    c.Topics.Add(req.listen);
                    list.AddRange(all);
                    list.Add(new NotifyMessage { type = NotifyMessage.Complete, topic = req.listen });
                }
                else
                {
                    c.Ids.Add(req.listen + "/" + req.id);
                    var one = all.FirstOrDefault(m => m.id == req.id);
                    list.Add(one ?? new NotifyMessage { type = NotifyMessage.Error, topic = req.listen, id = req.id, status = 404, data = $"{req.listen} {req.id} not found" });
                }
                list.ForEach(m => Send(c, m));
            }
        }

        private IEnumerable<NotifyMessage> Records(string topic, ServerUser user)
        {
            var d = state.Data;
            switch (topic)
            {
                case "users":
                    return d.users.Select(u => Msg(NotifyMessage.User, u._id, ServerData.Public(u)));
                case "rooms":
                    return d.rooms.Where(r => state.CanSee(user, r) || Offered(user, r)).Select(r => Msg(NotifyMessage.Room, r._id, RoomView(r)));
                case "objects":
                    return d.objects.Where(o => state.CanSee(user, o)).Select(o => Msg(NotifyMessage.Object, o._id, o));
                case "roles":
                    return d.roles.Select(r => Msg(NotifyMessage.Role, r._id, r));
                case "policies":
                    return d.policies.Select(p => Msg(NotifyMessage.Policy, p._id, p));
                default:
                    return Enumerable.Empty<NotifyMessage>();
            }
        }

        /// <summary>A template the user may start a space from: the system's, the user's customer's and the user's own.</summary>
        public bool Offered(ServerUser user, ServerRoom r) => user != null && r.isTemplate &&
            (r.templateScope == "system" || (r.templateScope == "customer" && r.customerId == user.customerId) || (r.templateScope == "user" && r.ownerId == user._id));

        /// <summary>A space as clients see it, with who is in it now; a template has no members (it is offered, nobody is in it).</summary>
        public NotifyRoomData RoomView(ServerRoom r) => new NotifyRoomData
        {
            _id = r._id, name = r.name, description = r.description, ownerId = r.ownerId, access = r.access, thumbnailUrl = r.thumbnailUrl,
            createdAt = r.createdAt, modifiedAt = r.modifiedAt, isTemplate = r.isTemplate, templateScope = r.templateScope,
            roomType = r.roomType ?? "space", roomUserSort = r.roomUserSort, customerId = r.customerId, watermarkEnabled = r.watermarkEnabled,
            members = r.members.Where(kv => !r.isTemplate).ToDictionary(kv => kv.Key, kv => new NotifyRoomMemberData
            {
                userId = kv.Key, roles = kv.Value.roles, inviteDate = kv.Value.inviteDate, lastAccess = kv.Value.lastAccess,
                hidden = r.hidden || kv.Value.hidden, quickAccess = kv.Value.quickAccess, userSort = kv.Value.userSort,
            }),
            activeConnections = state.Live?.ConnectionsIn(r._id) ?? new string[0],
        };

        /// <summary>Pushes a changed (or removed) record to every client that listens to it and may see it. </summary>
        public void Changed(string type, string id)
        {
            lock (state.Lock)
            {
                var topic = type + "s";
                foreach (var c in clients.Where(c => c.Topics.Contains(topic) || c.Ids.Contains(topic + "/" + id)))
                {
                    var rec = Records(topic, state.Data.User(c.UserId)).FirstOrDefault(m => m.id == id);
                    Send(c, rec ?? new NotifyMessage { type = type, id = id, removed = true });
                }
            }
        }
    }
}
