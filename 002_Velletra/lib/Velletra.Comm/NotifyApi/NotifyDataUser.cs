/*
 * Holds one user's profile as settings filled from REST user records, and derives the name the UI
 * shows. Update replaces every field from the record and merges the metadata key by key. It
 * recomputes the display name last because that name reads the fields just set.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    public class NotifyDataUser : INotifyDataUser
    {
        private readonly Setting<string> firstName = new Setting<string>();
        private readonly Setting<string> lastName = new Setting<string>();
        private readonly Setting<string> screenName = new Setting<string>();
        private readonly Setting<string> location = new Setting<string>();
        private readonly Setting<string> pictureUrl = new Setting<string>();
        private readonly Setting<AvatarDataLive> avatarData = new Setting<AvatarDataLive>();
        private readonly NotifyDictionary<string, string> userMetadata = new NotifyDictionary<string, string>();
        private readonly Setting<string> displayName = new Setting<string>();

        public NotifyDataUser(string id, RestUserProfile data)
        {
            Id = id;
            Update(data);
        }

        /// <summary>A user known only by address (someone to invite), not yet from the server.</summary>
        public NotifyDataUser(string id, string email, bool isGuest, string type)
            : this(id, new RestUserProfile { _id = id, email = email, type = isGuest ? "guest" : type })
        {
            // Set after Update has run, so the isGuest argument overrides the guest flag that
            // Update derived from the type.
            IsGuest = isGuest;
        }

        public string Id { get; }
        public string Email { get; private set; }
        public bool IsGuest { get; private set; }
        public string Type { get; private set; }
        public string CustomerId { get; private set; }
        public IReadonlySetting<string> FirstName => firstName;
        public IReadonlySetting<string> LastName => lastName;
        public IReadonlySetting<string> ScreenName => screenName;
        public IReadonlySetting<string> PictureUrl => pictureUrl;
        public IReadonlySetting<string> Location => location;
        public IReadonlySetting<AvatarDataLive> AvatarData => avatarData;
        public IReadonlyNotifyDictionary<string, string> UserMetadata => userMetadata;
        /// <summary>
        /// Empty, never null, once constructed.
        /// </summary>
        public string[] DefaultRoomTemplates { get; private set; } = new string[0];

        public void Update(RestUserProfile d)
        {
            Email = d.email;
            Type = d.type;
            // Guest status follows the type string exactly, so "Guest" in another case does not
            // count as a guest.
            IsGuest = d.type == "guest";
            CustomerId = d.customerId;
            firstName.Value = d.firstName;
            lastName.Value = d.lastName;
            screenName.Value = d.screenName;
            pictureUrl.Value = d.pictureUrl;
            location.Value = d.userLocation;
            avatarData.Value = d.ToUserProfileInfo()?.AvatarSelection;
            DefaultRoomTemplates = d.defaultRoomTemplates ?? new string[0];
            var meta = d.userMetadata ?? new Dictionary<string, string>();
            foreach (var k in userMetadata.Keys.Where(k => !meta.ContainsKey(k)).ToList())
                userMetadata.Remove(k);
            foreach (var kv in meta)
            {
                // Only new or changed values are written; unchanged entries are left as they are.
                if (!userMetadata.TryGetValue(kv.Key, out var old) || old != kv.Value)
                    userMetadata[kv.Key] = kv.Value;
            }
            displayName.Value = ResolveDisplayName();
        }

        public string ResolveDisplayName()
        {
            if (!string.IsNullOrWhiteSpace(screenName.Value))
                return screenName.Value;
            // Trim covers a missing first or last name, so null and "Ito" give "Ito". If both are
            // empty, the email is used, then the id.
            var full = $"{firstName.Value} {lastName.Value}".Trim();
            return full.Length > 0 ? full : Email ?? Id;
        }

        /// <summary>
        /// Guests and users without an email are identified by their display name; everyone else by
        /// email.
        /// </summary>
        public string ResolvePublicIdentifier() => IsGuest || string.IsNullOrEmpty(Email) ? ResolveDisplayName() : Email;

        public IReadonlySetting<string> ResolvedDisplayName() => displayName;
    }
}
