/*
 * Turns room records and their member maps from the notify feed into live rooms.
 * NotifyDataRoom.Update takes each new record and refreshes the plain fields and settings. It then
 * merges the members keyed by user id, re-picks the local user's member and fills in the owner.
 * Users are resolved through the lookup function passed in, so a room can exist before its owner's
 * user record and gets the owner on a later refresh.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>
    /// A user's membership in a room; the user setting is looked up only once, at construction.
    /// </summary>
    public class NotifyDataRoomMember : INotifyDataRoomMember
    {
        private readonly NotifyDictionary<string, string> roles = new NotifyDictionary<string, string>();
        private readonly Setting<DateTime?> inviteDate = new Setting<DateTime?>();
        private readonly Setting<DateTime?> lastAccess = new Setting<DateTime?>();
        private readonly Setting<bool> hidden = new Setting<bool>();

        public NotifyDataRoomMember(NotifyRoomMemberData d, Func<string, IReadonlySetting<INotifyDataUser>> lookupUser)
        {
            UserId = d.userId;
            User = lookupUser(d.userId);
            Update(d);
        }

        public string UserId { get; }
        public IReadonlySetting<INotifyDataUser> User { get; }
        public IReadonlyNotifyDictionary<string, string> Roles => roles;
        public IReadonlySetting<DateTime?> InviteDate => inviteDate;
        public IReadonlySetting<DateTime?> LastAccess => lastAccess;
        public IReadonlySetting<bool> Hidden => hidden;
        public bool QuickAccess { get; private set; }
        public int UserSort { get; private set; }

        public void Update(NotifyRoomMemberData d)
        {
            // Roles are held as a set whose keys and values are both the role name. The set is
            // updated by difference rather than replaced: [owner, editor] followed by [editor]
            // removes only owner. Null roles empty the set.
            var newRoles = d.roles ?? new string[0];
            foreach (var gone in roles.Keys.Where(r => !newRoles.Contains(r)).ToList())
                roles.Remove(gone);
            foreach (var role in newRoles.Where(r => !roles.ContainsKey(r)))
                roles.Add(role, role);
            inviteDate.Value = d.inviteDate;
            lastAccess.Value = d.lastAccess;
            hidden.Value = d.hidden;
            // Unlike the settings above, these two are plain properties and raise nothing when
            // they change.
            QuickAccess = d.quickAccess;
            UserSort = d.userSort;
        }
    }

    public class NotifyDataRoom : INotifyDataRoom
    {
        private readonly Setting<string> name = new Setting<string>();
        private readonly Setting<string> description = new Setting<string>();
        private readonly Setting<Uri> thumbnailUrl = new Setting<Uri>();
        private readonly Setting<DateTime?> modifiedAt = new Setting<DateTime?>();
        private readonly Setting<RoomMetadata.Types.RoomAccess> access = new Setting<RoomMetadata.Types.RoomAccess>();
        private readonly Setting<INotifyDataUser> owner = new Setting<INotifyDataUser>();
        private readonly Setting<INotifyDataRoomMember> connectedMember = new Setting<INotifyDataRoomMember>();
        private readonly NotifyDictionary<string, INotifyDataRoomMember> members = new NotifyDictionary<string, INotifyDataRoomMember>();
        private readonly NotifyList<string> activeConnections = new NotifyList<string>();
        private readonly Setting<int> roomUserSort = new Setting<int>();
        private readonly Setting<string> customerId = new Setting<string>();
        private readonly Setting<bool> watermarkEnabled = new Setting<bool>();
        private readonly Func<string, IReadonlySetting<INotifyDataUser>> lookupUser;
        private readonly Func<string> localUserId;

        public NotifyDataRoom(string id, NotifyRoomData d, Func<string, IReadonlySetting<INotifyDataUser>> lookupUser, Func<string> localUserId)
        {
            Id = id;
            this.lookupUser = lookupUser;
            this.localUserId = localUserId;
            Update(d);
        }

        public string Id { get; }
        public string OwnerId { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public bool IsTemplate { get; private set; }
        public string RoomType { get; private set; }
        public IReadonlySetting<int> RoomUserSort => roomUserSort;
        public string TemplateScope { get; private set; }
        public IReadonlySetting<string> Name => name;
        public IReadonlySetting<string> Description => description;
        public IReadonlySetting<Uri> ThumbnailUrl => thumbnailUrl;
        public IReadonlySetting<string> CustomerId => customerId;
        public IReadonlySetting<bool> WatermarkEnabled => watermarkEnabled;
        public IReadonlySetting<DateTime?> ModifiedAt => modifiedAt;
        public IReadonlySetting<RoomMetadata.Types.RoomAccess> Access => access;
        public IReadonlySetting<INotifyDataUser> Owner => owner;
        public IReadonlySetting<INotifyDataRoomMember> ConnectedMember => connectedMember;
        public IReadonlyNotifyDictionary<string, INotifyDataRoomMember> Members => members;
        public IReadonlyNotifyList<string> ActiveConnections => activeConnections;

        public void Update(NotifyRoomData d)
        {
            OwnerId = d.ownerId;
            CreatedAt = d.createdAt;
            IsTemplate = d.isTemplate;
            // A missing room type is read as "space".
            RoomType = d.roomType ?? "space";
            roomUserSort.Value = d.roomUserSort;
            customerId.Value = d.customerId;
            watermarkEnabled.Value = d.watermarkEnabled;
            TemplateScope = d.templateScope;
            name.Value = d.name;
            description.Value = d.description;
            // Relative URLs are accepted as well as absolute ones; an empty or null URL gives no
            // thumbnail.
            thumbnailUrl.Value = string.IsNullOrEmpty(d.thumbnailUrl) ? null : new Uri(d.thumbnailUrl, UriKind.RelativeOrAbsolute);
            modifiedAt.Value = d.modifiedAt;
            // An unknown or missing access string falls back to Public.
            access.Value = Enum.TryParse(d.access, true, out RoomMetadata.Types.RoomAccess a) ? a : RoomMetadata.Types.RoomAccess.Public;
            // Takes the user's current value rather than the live setting; it stays null while the
            // owner's record is unknown.
            owner.Value = lookupUser(d.ownerId)?.Value;

            // Members arrive as a map from user id to record. Ids missing from the map are
            // removed, and the rest are updated in place or added.
            var incoming = d.members ?? new System.Collections.Generic.Dictionary<string, NotifyRoomMemberData>();
            foreach (var k in members.Keys.Where(k => !incoming.ContainsKey(k)).ToList())
                members.Remove(k);
            foreach (var kv in incoming)
            {
                // The key is written into the record as its userId, so a member's UserId always
                // equals its dictionary key.
                kv.Value.userId = kv.Key;
                if (members.TryGetValue(kv.Key, out var m))
                    ((NotifyDataRoomMember)m).Update(kv.Value);
                else
                    members[kv.Key] = new NotifyDataRoomMember(kv.Value, lookupUser);
            }
            // Re-picked after the merge because the local user's entry may just have been added or
            // removed.
            RefreshConnectedMember();
            activeConnections.UpdateToMatch(d.activeConnections ?? new string[0]);
        }

        /// <summary>Looks up the local user's membership again (after logging in as someone else).</summary>
        public void RefreshConnectedMember()
        {
            var uid = localUserId();
            // Members are keyed by user id, so this is a direct lookup; with no local user there
            // is no connected member.
            connectedMember.Value = uid != null && members.TryGetValue(uid, out var m) ? m : null;
            // The owner is filled only while it is still missing, so a user record that arrives
            // later completes it without overwriting a known owner.
            if (owner.Value == null)
                owner.Value = lookupUser(OwnerId)?.Value;
        }
    }
}
