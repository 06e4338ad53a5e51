// Stands in for the Velletra server's REST API: logins, users, spaces, join codes, content
// objects and files, and facts about the server, each done on the data the stand-in holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using static Velletra.Server.ServerState;

namespace Velletra.Server
{
    public static partial class RestEndpoints
    {
        private delegate object Handler(HttpContext ctx, ServerState s, byte[] body);

        private static T Body<T>(byte[] body) => body.Length == 0 ? default : JsonConvert.DeserializeObject<T>(System.Text.Encoding.UTF8.GetString(body));

        private static string R(HttpContext ctx, string key) => ctx.Request.RouteValues[key]?.ToString();

        private static string Q(HttpContext ctx, string key) => ctx.Request.Query[key].FirstOrDefault();

        /// <summary>Runs a handler under the state lock; an <see cref="ErrorInfo"/> it throws becomes the error answer.</summary>
        private static void Map(WebApplication app, ServerState s, string method, string pattern, Handler h)
        {
            app.MapMethods(pattern, new[] { method }, async (HttpContext ctx) =>
            {
                byte[] body;
                using (var ms = new MemoryStream())
                {
                    await ctx.Request.Body.CopyToAsync(ms);
                    body = ms.ToArray();
                }
                object result;
                int status = 200;
                var changes = new List<(string, string)>();
                try
                {
                    lock (s.Lock)
                    {
                        Changes = changes;
                        result = h(ctx, s, body);
                    }
                }
                catch (ErrorInfo e)
                {
                    status = e.status;
                    result = e;
                }
                finally
                {
                    Changes = null;
                }
                foreach (var (type, id) in changes.Distinct())
                    s.Notify.Changed(type, id);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                var json = result is ErrorInfo ei
                    ? JsonConvert.SerializeObject(new { ei.status, ei.code, ei.message, ei.additionalData }, RestCommunicationBase.JsonSettings)
                    : JsonConvert.SerializeObject(result ?? new object(), RestCommunicationBase.JsonSettings);
                await ctx.Response.WriteAsync(json);
            });
        }

        [ThreadStatic]
        private static List<(string, string)> Changes;

        /// <summary>Notes a record whose change is pushed on the notify socket once the request is done.</summary>
        private static void Changed(string type, string id) => Changes?.Add((type, id));

        private static ServerUser Caller(HttpContext ctx, ServerState s) => s.Caller(ctx) ?? throw Err(401, "InvalidToken", "Not logged in or the login has expired.");

        private static ServerRoom RoomOf(HttpContext ctx, ServerState s, ServerUser u)
        {
            var room = s.Data.Room(R(ctx, "id"));
            if (room == null || !s.CanSee(u, room))
                throw Err(404, "RoomNotFound", "No such space.");
            return room;
        }

        /// <summary>The room's owner may always manage it; others need the policy.</summary>
        private static void Require(ServerState s, ServerUser u, string action, ServerRoom room = null)
        {
            if (room != null && room.ownerId == u._id)
                return;
            if (!s.Allowed(u, action, room))
                throw Err(403, "Forbidden", $"You may not do '{action}'.");
        }

        /// <summary>A new login; the domain is the customer sub-domain the caller used.</summary>
        private static TokenResult Token(HttpContext ctx, ServerState s, ServerUser u, ServerRoom room = null) => new TokenResult
        {
            token = s.IssueToken(u._id),
            domain = ctx.Request.Headers["X-Customer-Domain"].FirstOrDefault() ?? "",
            room = room == null ? null : new TokenResult.RoomRef { id = room._id, name = room.name },
        };

        /// <summary>The user a single-sign-on token was handed out for.</summary>
        private static ServerUser SsoUser(ServerState s, string token) =>
            token != null && s.Data.ssoTokens.TryGetValue(token, out var id) && s.Data.User(id) != null ? s.Data.User(id) : throw Err(401, "InvalidSsoToken", "This sign-in is unknown or has expired.");

        /// <summary>The address the client was asked at, e.g. "http://127.0.0.1:5080".</summary>
        private static string Origin(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}";

        /// <summary>Makes the user a member of the room (as a guest) unless they are one already.</summary>
        private static void Admit(ServerState s, ServerRoom room, ServerUser u, string[] roles)
        {
            if (room.members.ContainsKey(u._id))
                return;
            room.members[u._id] = new NotifyRoomMemberData { userId = u._id, roles = roles?.Length > 0 ? roles : new[] { s.Data.guestRole }, inviteDate = DateTime.UtcNow };
            Changed("room", room._id);
        }

        private static RestRoomCommunication.JoinCodeData ValidCode(ServerState s, string code)
        {
            var norm = (code ?? "").Replace("-", "").ToUpperInvariant();
            var jc = s.Data.joinCodes.FirstOrDefault(j => j.id == norm) ?? throw Err(404, "InvalidJoinCode", "This join code does not exist.");
            if (jc.expiresAt < DateTime.UtcNow)
                throw Err(410, "JoinCodeExpired", "This join code has expired.");
            return jc;
        }

        public static void MapAll(WebApplication app, ServerState s)
        {
            // Logins.
            Map(app, s, "POST", "/api/auth/login", (ctx, st, b) =>
            {
                var req = Body<RestUserCommunication.LoginRequest>(b) ?? new RestUserCommunication.LoginRequest();
                var u = st.Data.users.FirstOrDefault(x => x.type != "guest" && string.Equals(x.email, req.email, StringComparison.OrdinalIgnoreCase));
                if (u == null || u.password == null || u.password != req.password)
                    throw Err(401, "InvalidCredentials", "Wrong email or password.");
                if (u.mfaSetupRequired && string.IsNullOrEmpty(u.mfaCode))
                    throw Err(403, "MfaSetupRequired", "Set up a second factor before you sign in.", $"{Origin(ctx)}/account/mfa?email={Uri.EscapeDataString(u.email)}");
                if (!string.IsNullOrEmpty(u.mfaCode))
                {
                    if (string.IsNullOrEmpty(req.mfaToken))
                    {
                        // The stand-in sends no mail: it logs the code it would send.
                        Console.WriteLine($"Second-factor code for {u.email}: {u.mfaCode}");
                        throw Err(401, "TokenRequired", "A second-factor code is required.", u.mfaMethod ?? "totp");
                    }
                    if (req.mfaToken != u.mfaCode)
                        throw Err(401, "InvalidMfaToken", "Wrong second-factor code.");
                }
                return Token(ctx, st, u);
            });
            Map(app, s, "POST", "/api/auth/guest/{code}", (ctx, st, b) =>
            {
                var jc = ValidCode(st, R(ctx, "code"));
                var req = Body<RestUserCommunication.GuestLoginRequest>(b) ?? new RestUserCommunication.GuestLoginRequest();
                var room = st.Data.Room(jc.roomId) ?? throw Err(404, "RoomNotFound", "The space of this join code is gone.");
                if (!room.guestAccess)
                    throw Err(403, "GuestAccessDisabled", "This space does not allow guests.");
                // A user who signed in with single sign-on joins as themselves; anyone else as a new guest.
                var user = string.IsNullOrEmpty(req.ssoToken) ? null : SsoUser(st, req.ssoToken);
                if (user == null)
                {
                    if (string.IsNullOrWhiteSpace(req.screenName))
                        throw Err(400, "ScreenNameRequired", "A guest needs a name.");
                    user = new ServerUser { _id = ServerData.NewId(), email = req.email, screenName = req.screenName, type = "guest", customerId = st.Data.customer._id };
                    st.Data.users.Add(user);
                    Changed("user", user._id);
                }
                Admit(st, room, user, jc.roles);
                return Token(ctx, st, user, room);
            });
            Map(app, s, "POST", "/api/auth/instantlink/{code}", (ctx, st, b) =>
            {
                var link = st.Data.instantLinks.FirstOrDefault(l => l.id == R(ctx, "code")) ?? throw Err(404, "InvalidInstantLink", "This instant link does not exist.");
                var room = st.Data.Room(link.roomId) ?? throw Err(404, "RoomNotFound", "The space of this instant link is gone.");
                var user = st.Data.User(link.userId) ?? throw Err(404, "InvalidInstantLink", "The user of this instant link is gone.");
                if (SsoUser(st, Body<RestUserCommunication.GuestLoginRequest>(b)?.ssoToken) != user)
                    throw Err(401, "InvalidSsoToken", "This sign-in belongs to another user.");
                Admit(st, room, user, null);
                return Token(ctx, st, user, room);
            });
            Map(app, s, "POST", "/api/auth/sso", (ctx, st, b) =>
            {
                var req = Body<RestUserCommunication.SsoLoginRequest>(b) ?? new RestUserCommunication.SsoLoginRequest();
                var u = SsoUser(st, req.token);
                if (!string.Equals(u.email, req.email, StringComparison.OrdinalIgnoreCase))
                    throw Err(401, "InvalidSsoToken", "This sign-in belongs to another email.");
                return Token(ctx, st, u);
            });
            Map(app, s, "POST", "/api/auth/sso/token", (ctx, st, b) => Token(ctx, st, SsoUser(st, Body<RestUserCommunication.SsoTokenRequest>(b)?.token)));
            Map(app, s, "GET", "/api/auth/sso/url", (ctx, st, b) =>
            {
                if (st.Data.customerSettings?.saml2Config?.enabled != true)
                    throw Err(400, "SsoNotConfigured", "This server has no single sign-on provider.");
                // The provider's sign-in page; it hands the client back a link with a token.
                return new RestUserCommunication.SsoUrlResult { url = $"{Origin(ctx)}/sso/saml?domain={Uri.EscapeDataString(Q(ctx, "domain") ?? "")}&room={Uri.EscapeDataString(Q(ctx, "room") ?? "")}" };
            });

            // Users.
            Map(app, s, "GET", "/api/users/self", (ctx, st, b) => ServerData.Public(Caller(ctx, st)));
            Map(app, s, "GET", "/api/users", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                return u.type == "guest" ? new[] { ServerData.Public(u) } : st.Data.users.Select(ServerData.Public).ToArray();
            });
            Map(app, s, "PATCH", "/api/users/self", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var req = Body<RestUserCommunication.UpdateUserProfileRequest>(b) ?? new RestUserCommunication.UpdateUserProfileRequest();
                u.screenName = req.screenName ?? u.screenName;
                u.firstName = req.firstName ?? u.firstName;
                u.lastName = req.lastName ?? u.lastName;
                u.userLocation = req.userLocation ?? u.userLocation;
                u.avatarData = req.avatarData ?? u.avatarData;
                Changed("user", u._id);
                return ServerData.Public(u);
            });
            Map(app, s, "POST", "/api/users/self/picture", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                if (b.Length == 0)
                    throw Err(400, "EmptyFile", "No picture was sent.");
                // The app loads the user's picture from its full address, as given (as a space's thumbnail).
                u.pictureUrl = Origin(ctx) + st.Data.StoreFile(Q(ctx, "filename") ?? "picture.png", "image/png", b);
                Changed("user", u._id);
                return ServerData.Public(u);
            });
            Map(app, s, "PUT", "/api/users/self/metadata", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                u.userMetadata = u.userMetadata ?? new Dictionary<string, string>();
                foreach (var kv in Body<RestUserCommunication.UpdateUserMetadataRequest>(b)?.userMetadata ?? new Dictionary<string, string>())
                    u.userMetadata[kv.Key] = kv.Value;
                Changed("user", u._id);
                return ServerData.Public(u);
            });
            Map(app, s, "DELETE", "/api/users/self/metadata", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                foreach (var k in Body<RestUserCommunication.DeleteUserMetadataRequest>(b)?.keys ?? new string[0])
                    u.userMetadata?.Remove(k);
                Changed("user", u._id);
                return ServerData.Public(u);
            });

            RoomEndpoints(app, s);
            ContentEndpoints(app, s);
            TranslationEndpoints(app, s);

            // Facts about the server.
            Map(app, s, "GET", "/api/meta/products/{id}", (ctx, st, b) =>
                st.Data.products.FirstOrDefault(p => p.productId == R(ctx, "id")) ?? throw Err(404, "ProductNotFound", "Unknown product."));
            Map(app, s, "GET", "/api/meta/loginmethods", (ctx, st, b) => new RestMetaCommunication.AllowedLoginMethods { allowedLoginMethods = st.Data.loginMethods });
            Map(app, s, "GET", "/api/meta/server", (ctx, st, b) => st.Data.serverMetadata);
            Map(app, s, "GET", "/api/meta/server/customer", (ctx, st, b) => st.Data.serverMetadata);
            Map(app, s, "GET", "/api/meta/customersettings", (ctx, st, b) => st.Data.customerSettings);
            Map(app, s, "POST", "/api/meta/exceptions", (ctx, st, b) =>
            {
                st.Data.exceptionReports.Add(Body<RestMetaCommunication.ExceptionData>(b) ?? throw Err(400, "EmptyReport", "No report was sent."));
                return new CommIdResult { _id = st.Data.exceptionReports.Count.ToString() };
            });
            // Stored files: uploads, pictures, thumbnails.
            app.MapGet("/api/files/{id}/{name}", async (HttpContext ctx) =>
            {
                StoredFile f;
                lock (s.Lock)
                    s.Data.files.TryGetValue(R(ctx, "id"), out f);
                if (f == null)
                {
                    ctx.Response.StatusCode = 404;
                    return;
                }
                var bytes = Convert.FromBase64String(f.data);
                ctx.Response.ContentType = f.contentType ?? "application/octet-stream";
                ctx.Response.ContentLength = bytes.Length;
                await ctx.Response.Body.WriteAsync(bytes, 0, bytes.Length);
            });
        }
    }
}
