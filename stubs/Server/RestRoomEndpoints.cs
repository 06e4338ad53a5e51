// Stands in for the Velletra server's REST API for spaces: create, copy, templatize, defaults,
// invitations, members and roles, join codes, hiding and thumbnails.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using static Velletra.Server.ServerState;

namespace Velletra.Server
{
    public static partial class RestEndpoints
    {
        private static ServerRoom NewRoom(ServerState st, ServerUser owner, string name, string description)
        {
            if (owner.type == "guest")
                throw Err(403, "Forbidden", "Guests may not create spaces.");
            if (string.IsNullOrWhiteSpace(name))
                throw Err(400, "NameRequired", "A space needs a name.");
            var now = DateTime.UtcNow;
            var room = new ServerRoom { _id = ServerData.NewId(), name = name, description = description ?? "", ownerId = owner._id, access = "Public", createdAt = now, modifiedAt = now, customerId = st.Data.customer._id };
            room.members[owner._id] = new NotifyRoomMemberData { userId = owner._id, roles = new[] { st.Data.ownerRole }, inviteDate = now };
            st.Data.rooms.Add(room);
            Changed("room", room._id);
            return room;
        }

        private static IEnumerable<string> JournalUpTo(ServerRoom src, DateTime? upUntil) =>
            upUntil == null ? src.journal : src.journal.Where(e => JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Time.ToDateTime() <= upUntil.Value.ToUniversalTime());

        private static void RoomEndpoints(WebApplication app, ServerState s)
        {
            Map(app, s, "POST", "/api/rooms", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                Require(st, u, "org:createSpace");
                var req = Body<RestRoomCommunication.CreateRoomRequest>(b) ?? new RestRoomCommunication.CreateRoomRequest();
                var room = NewRoom(st, u, req.name, req.description);
                // An environment names a template whose journal the new space starts from.
                var template = st.Data.Room(req.environment);
                if (template != null && template.isTemplate)
                    room.journal.AddRange(template.journal);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "PATCH", "/api/rooms/{id}", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = RoomOf(ctx, st, u);
                Require(st, u, "space:renameSpace", room);
                var req = Body<RestRoomCommunication.CreateRoomRequest>(b) ?? new RestRoomCommunication.CreateRoomRequest();
                if (req.name != null && string.IsNullOrWhiteSpace(req.name))
                    throw Err(400, "NameRequired", "A space needs a name.");
                room.name = req.name ?? room.name;
                room.description = req.description ?? room.description;
                room.modifiedAt = DateTime.UtcNow;
                Changed("room", room._id);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "POST", "/api/rooms/{id}/copy", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                // A template offered to the user is copied into a new space; any other space is duplicated.
                var src = st.Data.Room(R(ctx, "id"));
                if (src != null && st.Notify.Offered(u, src))
                    Require(st, u, "org:createSpace");
                else
                    Require(st, u, "space:duplicateSpace", src = RoomOf(ctx, st, u));
                var req = Body<RestRoomCommunication.CopyRoomRequest>(b) ?? new RestRoomCommunication.CopyRoomRequest();
                var room = NewRoom(st, u, req.name ?? src.name, req.description ?? src.description);
                room.access = req.roomAccess == null || req.roomAccess == "copy" ? src.access : req.roomAccess;
                room.journal.AddRange(JournalUpTo(src, req.upUntilTime));
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "POST", "/api/rooms/{id}/templatize", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var src = RoomOf(ctx, st, u);
                Require(st, u, "org:createTemplateSpace");
                var req = Body<RestRoomCommunication.CreateRoomRequest>(b) ?? new RestRoomCommunication.CreateRoomRequest();
                var room = NewRoom(st, u, req.name ?? src.name, req.description ?? src.description);
                room.isTemplate = true;
                room.templateScope = "user";
                room.thumbnailUrl = src.thumbnailUrl;
                room.journal.AddRange(src.journal);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "PUT", "/api/rooms/{id}/default", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = RoomOf(ctx, st, u);
                if (!room.isTemplate)
                    throw Err(400, "NotATemplate", "Only templates can be defaults.");
                u.defaultRoomTemplates = (u.defaultRoomTemplates ?? new string[0]).Union(new[] { room._id }).ToArray();
                Changed("user", u._id);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "DELETE", "/api/rooms/{id}/default", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                Require(st, u, "org:removeTemplateSpace");
                u.defaultRoomTemplates = (u.defaultRoomTemplates ?? new string[0]).Where(x => x != R(ctx, "id")).ToArray();
                Changed("user", u._id);
                RemoveTemplate(st, R(ctx, "id"));
                return new CommIdResult { _id = R(ctx, "id") };
            });
            Map(app, s, "PUT", "/api/rooms/{id}/customerdefault", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = RoomOf(ctx, st, u);
                Require(st, u, "org:createTemplateSpace");
                if (!room.isTemplate)
                    throw Err(400, "NotATemplate", "Only templates can be defaults.");
                room.templateScope = "customer";
                st.Data.customer.defaultRoomTemplates = (st.Data.customer.defaultRoomTemplates ?? new string[0]).Union(new[] { room._id }).ToArray();
                Changed("room", room._id);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "DELETE", "/api/rooms/{id}/customerdefault", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                Require(st, u, "org:removeOrgTemplateSpace");
                st.Data.customer.defaultRoomTemplates = (st.Data.customer.defaultRoomTemplates ?? new string[0]).Where(x => x != R(ctx, "id")).ToArray();
                RemoveTemplate(st, R(ctx, "id"));
                return new CommIdResult { _id = R(ctx, "id") };
            });
            Map(app, s, "POST", "/api/rooms/{id}/invite", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = RoomOf(ctx, st, u);
                Require(st, u, "space:inviteMembers", room);
                var req = Body<RestRoomCommunication.InviteUserRequest>(b) ?? new RestRoomCommunication.InviteUserRequest();
                foreach (var inv in req.invitees ?? new RestRoomCommunication.InviteUserRequest.Invitee[0])
                {
                    var target = st.Data.users.FirstOrDefault(x => x.type != "guest" && string.Equals(x.email, inv.email, StringComparison.OrdinalIgnoreCase))
                        ?? throw Err(404, "UserNotFound", $"No user has the email '{inv.email}'.");
                    if (!room.members.ContainsKey(target._id))
                        room.members[target._id] = new NotifyRoomMemberData { userId = target._id, inviteDate = DateTime.UtcNow };
                    room.members[target._id].roles = inv.roles?.Length > 0 ? inv.roles : new[] { st.Data.memberRole };
                }
                Changed("room", room._id);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "POST", "/api/rooms/{id}/members/remove", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = RoomOf(ctx, st, u);
                var ids = Body<RestRoomCommunication.RemoveUserFromRoomRequest>(b)?.userIds ?? new string[0];
                // Anyone may leave; removing others needs the right.
                if (ids.Any(id => id != u._id))
                    Require(st, u, "space:inviteMembers", room);
                if (ids.Contains(room.ownerId))
                    throw Err(400, "CannotRemoveOwner", "The owner cannot be removed from the space.");
                foreach (var id in ids)
                    room.members.Remove(id);
                Changed("room", room._id);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "PUT", "/api/rooms/{id}/members/roles", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = RoomOf(ctx, st, u);
                Require(st, u, "space:renameSpace", room);
                var req = Body<RestRoomCommunication.UpdateMemberRolesRequest>(b) ?? new RestRoomCommunication.UpdateMemberRolesRequest();
                if (req.userId == null || !room.members.TryGetValue(req.userId, out var m))
                    throw Err(404, "MemberNotFound", "That user is not a member of the space.");
                if (req.roles != null && req.roles.Any(r => st.Data.roles.All(x => x._id != r)))
                    throw Err(400, "UnknownRole", "Unknown role.");
                m.roles = req.roles ?? new string[0];
                Changed("room", room._id);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "PATCH", "/api/rooms/{id}/members/self", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = RoomOf(ctx, st, u);
                var req = Body<RestRoomCommunication.UpdateRoomMemberMetadataRequest>(b);
                room.members[u._id].lastAccess = req?.lastAccess ?? DateTime.UtcNow;
                Changed("room", room._id);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "POST", "/api/rooms/{id}/hide", (ctx, st, b) => SetHidden(ctx, st, true));
            Map(app, s, "POST", "/api/rooms/{id}/unhide", (ctx, st, b) => SetHidden(ctx, st, false));
            Map(app, s, "POST", "/api/rooms/{id}/thumbnail", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = RoomOf(ctx, st, u);
                Require(st, u, "space:renameSpace", room);
                if (b.Length == 0)
                    throw Err(400, "EmptyFile", "No thumbnail was sent.");
                if (Q(ctx, "replace") == "false" && room.thumbnailUrl != null)
                    return new CommIdResult { _id = room._id };
                // The app sends the camera's JPEG capture; a PNG is kept as one too. The app loads a
                // space's thumbnail from its full address, as given.
                var jpeg = b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8;
                room.thumbnailUrl = Origin(ctx) + st.Data.StoreFile(jpeg ? "thumbnail.jpg" : "thumbnail.png", jpeg ? "image/jpeg" : "image/png", b);
                Changed("room", room._id);
                return new CommIdResult { _id = room._id };
            });
            Map(app, s, "GET", "/api/rooms/{id}/joinconfig", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var room = st.Data.Room(R(ctx, "id"));
                if (room == null || !(room.guestAccess || st.CanSee(u, room)))
                    throw Err(404, "RoomNotFound", "No such space.");
                return new RestRoomCommunication.JoinConfigResponseData { id = room._id, name = room.name, guestAccess = room.guestAccess };
            });

            // Join codes: nine digits, as the client's guest form takes them.
            Map(app, s, "POST", "/api/joincodes", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var req = Body<RestRoomCommunication.JoinCodeRequest>(b) ?? new RestRoomCommunication.JoinCodeRequest();
                var room = st.Data.Room(req.roomId);
                if (room == null || !st.CanSee(u, room))
                    throw Err(404, "RoomNotFound", "No such space.");
                Require(st, u, "space:inviteGuests", room);
                if (!room.guestAccess)
                    throw Err(403, "GuestAccessDisabled", "This space does not allow guests.");
                var jc = new RestRoomCommunication.JoinCodeData { id = System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000000, 1000000000).ToString(), roomId = room._id, roles = req.roles, expiresAt = DateTime.UtcNow.AddDays(7) };
                st.Data.joinCodes.Add(jc);
                return jc;
            });
            Map(app, s, "GET", "/api/joincodes/{code}/valid", (ctx, st, b) =>
            {
                try
                {
                    ValidCode(st, R(ctx, "code"));
                    return new RestRoomCommunication.ValidateResult { valid = true };
                }
                catch (ErrorInfo)
                {
                    return new RestRoomCommunication.ValidateResult { valid = false };
                }
            });
            Map(app, s, "GET", "/api/joincodes/{code}", (ctx, st, b) =>
            {
                var jc = ValidCode(st, R(ctx, "code"));
                var room = st.Data.Room(jc.roomId) ?? throw Err(404, "RoomNotFound", "The space of this join code is gone.");
                return new RestRoomCommunication.JoinCodeResponseData { room = new RestRoomCommunication.RoomRef { id = room._id, name = room.name, description = room.description }, expiresAt = jc.expiresAt };
            });
            Map(app, s, "POST", "/api/joincodes/{code}/invite", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var jc = ValidCode(st, R(ctx, "code"));
                Require(st, u, "space:inviteGuests", st.Data.Room(jc.roomId));
                // The stand-in sends no mail: it logs who would be invited.
                foreach (var e in Body<RestRoomCommunication.InviteGuestsToJoinCodeRequest>(b)?.emails ?? new string[0])
                    Console.WriteLine($"Invite to join code {jc.id}: {e}");
                return new CommIdResult { _id = jc.id };
            });
        }

        /// <summary>A template no longer offered as a default is gone.</summary>
        private static void RemoveTemplate(ServerState st, string id)
        {
            if (st.Data.rooms.RemoveAll(r => r._id == id && r.isTemplate) > 0)
                Changed("room", id);
        }

        private static object SetHidden(HttpContext ctx, ServerState st, bool hidden)
        {
            var u = Caller(ctx, st);
            var room = RoomOf(ctx, st, u);
            room.members[u._id].hidden = hidden;
            Changed("room", room._id);
            return new CommIdResult { _id = room._id };
        }
    }
}
