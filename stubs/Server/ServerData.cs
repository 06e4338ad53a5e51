// Stands in for the Velletra server: the data it holds (users, spaces, content, roles, policies,
// products, journals), loaded from a plain JSON seed file and saved back on request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Server
{
    public class ServerUser : RestUserProfile
    {
        public string password;
        /// <summary>When set, a login also needs this second-factor code.</summary>
        public string mfaCode;
        public string mfaMethod;
        /// <summary>When set (and no second factor is set up yet), a login is refused until the user sets one up.</summary>
        public bool mfaSetupRequired;
    }

    /// <summary>An instant link: it logs its user straight into its space.</summary>
    public class InstantLink
    {
        public string id;
        public string roomId;
        public string userId;
    }

    public class ServerRoom : NotifyRoomData
    {
        public bool hidden;
        public bool guestAccess;
        /// <summary>The journal: each entry is the base64 of a JournalEntry message, in arrival order.</summary>
        public List<string> journal = new List<string>();
    }

    public class StoredFile
    {
        public string name;
        public string contentType;
        public string data;
    }

    public class ServerData
    {
        public List<RestMetaCommunication.Product> products = new List<RestMetaCommunication.Product>();
        public string[] loginMethods = { "email" };
        public NotifyCustomerData customer = new NotifyCustomerData();
        public RestMetaCommunication.ServerMetadata serverMetadata = new RestMetaCommunication.ServerMetadata();
        public RestMetaCommunication.CustomerSettings customerSettings = new RestMetaCommunication.CustomerSettings();
        public List<ServerUser> users = new List<ServerUser>();
        public List<ServerRoom> rooms = new List<ServerRoom>();
        public List<NotifyRoleData> roles = new List<NotifyRoleData>();
        public List<NotifyPolicyData> policies = new List<NotifyPolicyData>();
        public List<RestRoomCommunication.JoinCodeData> joinCodes = new List<RestRoomCommunication.JoinCodeData>();
        public List<InstantLink> instantLinks = new List<InstantLink>();
        /// <summary>Tokens a single-sign-on provider hands the client on its return link: token → user id.</summary>
        public Dictionary<string, string> ssoTokens = new Dictionary<string, string>();
        public List<NotifyObjectData> objects = new List<NotifyObjectData>();
        public List<RestMetaCommunication.ExceptionData> exceptionReports = new List<RestMetaCommunication.ExceptionData>();
        /// <summary>Stored files (uploads, pictures, thumbnails) by id: base64 contents.</summary>
        public Dictionary<string, StoredFile> files = new Dictionary<string, StoredFile>();
        /// <summary>Role given to a new space's creator, and the default one for invitees and guests.</summary>
        public string ownerRole = "owner", memberRole = "editor", guestRole = "guest";

        public static ServerData Load(string path) => JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(path));

        public ServerUser User(string id) => users.FirstOrDefault(u => u._id == id);

        public ServerRoom Room(string id) => rooms.FirstOrDefault(r => r._id == id);

        /// <summary>A user who never chose an avatar gets the library's default body and hands.</summary>
        public static readonly string DefaultAvatarData = RestUserProfile.AvatarToText(new AvatarDataLive().ToPb());

        /// <summary>The user as others may see it: without password or second-factor secret.</summary>
        public static RestUserProfile Public(ServerUser u) => u == null ? null : new RestUserProfile
        {
            _id = u._id, email = u.email, firstName = u.firstName, lastName = u.lastName, screenName = u.screenName, userLocation = u.userLocation,
            type = u.type, pictureUrl = u.pictureUrl, avatarData = u.avatarData ?? DefaultAvatarData, customerId = u.customerId,
            userMetadata = u.userMetadata == null ? null : new Dictionary<string, string>(u.userMetadata), defaultRoomTemplates = u.defaultRoomTemplates,
        };

        /// <summary>Keeps the bytes and returns the path they are served at.</summary>
        public string StoreFile(string name, string contentType, byte[] bytes)
        {
            var id = NewId();
            files[id] = new StoredFile { name = name, contentType = contentType, data = Convert.ToBase64String(bytes) };
            return $"/api/files/{id}/{Uri.EscapeDataString(name ?? "file")}";
        }

        public static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 16);
    }
}
