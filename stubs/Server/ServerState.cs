// Stands in for the Velletra server: logins, tokens and the rules on who may see and change what.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Server
{
    public class ServerState
    {
        public readonly object Lock = new object();
        public readonly ServerData Data;
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        public NotifyHub Notify;
        public LiveRooms Live;

        public ServerState(ServerData data)
        {
            Data = data;
        }

        public string IssueToken(string userId)
        {
            var t = Guid.NewGuid().ToString("N");
            tokens[t] = userId;
            return t;
        }

        /// <summary>The user a request's token belongs to ("Authorization: Bearer t" or the Authorization query value); null when none.</summary>
        public ServerUser Caller(HttpContext ctx)
        {
            string t = ctx.Request.Headers["Authorization"].FirstOrDefault() ?? ctx.Request.Query["Authorization"].FirstOrDefault();
            if (t != null && t.StartsWith("Bearer "))
                t = t.Substring(7);
            return t != null && tokens.TryGetValue(t, out var uid) ? Data.User(uid) : null;
        }

        public static ErrorInfo Err(int status, string code, string message, string additional = null) =>
            new ErrorInfo { status = status, code = code, message = message, additionalData = additional };

        public string[] RolesIn(ServerRoom room, string userId) =>
            room != null && userId != null && room.members.TryGetValue(userId, out var m) ? m.roles ?? new string[0] : new string[0];

        /// <summary>The highest permission level of the user's roles in the room ("Owner", "Editor", "Viewer", "Guest"); null for a non-member.</summary>
        public string PermissionIn(ServerRoom room, string userId)
        {
            if (room == null || userId == null || !room.members.ContainsKey(userId))
                return null;
            var order = new[] { "Guest", "Viewer", "Editor", "Owner" };
            var levels = RolesIn(room, userId).Select(r => Data.roles.FirstOrDefault(x => x._id == r)?.permissionLevel).Where(l => l != null);
            var best = levels.OrderByDescending(l => Array.IndexOf(order, l)).FirstOrDefault();
            return room.ownerId == userId ? "Owner" : best ?? "Viewer";
        }

        /// <summary>Whether the customer's policies let the user do the action (in the room, if given).</summary>
        public bool Allowed(ServerUser user, string action, ServerRoom room = null)
        {
            if (user == null)
                return false;
            if (!Data.customer.policiesActive)
                return true;
            var clientRoles = Data.customer.userRoles != null && Data.customer.userRoles.TryGetValue(user._id, out var cr) ? cr : new string[0];
            var spaceRoles = RolesIn(room, user._id);
            return Data.policies.Any(p => p.enabled && p.action == action &&
                ((p.owner && room != null && room.ownerId == user._id) || (p.roles ?? new string[0]).Any(r => clientRoles.Contains(r) || spaceRoles.Contains(r))));
        }

        public bool CanSee(ServerUser user, ServerRoom room) => user != null && room != null && room.members.ContainsKey(user._id);

        /// <summary>The objects each space was shown while a member placed them (by space id), before their placement is in its journal.</summary>
        public readonly Dictionary<string, HashSet<string>> Previewed = new Dictionary<string, HashSet<string>>();

        /// <summary>Its creator and members see an object, and so does everyone in a space whose journal refers to it (content placed there) or that was shown it being placed.</summary>
        public bool CanSee(ServerUser user, NotifyObjectData ob) =>
            user != null && (ob.creatorId == user._id || (user.type != "guest" && (ob.members ?? new List<NotifyObjectMemberData>()).Any(m => m.entityType != "User" || m.entityId == user._id))
                || Data.rooms.Any(r => CanSee(user, r) && ((Previewed.TryGetValue(r._id, out var shown) && shown.Contains(ob._id)) || r.journal.Any(e => RefersTo(e, ob._id)))));

        /// <summary>Whether the journal entry's operation names the object (as placed content, a linked material, script or sound).</summary>
        private static bool RefersTo(string entry, string objectId) =>
            JournalEntry.Parser.ParseFrom(Convert.FromBase64String(entry)).Op.ToString().Contains("\"" + objectId + "\"");
    }
}
