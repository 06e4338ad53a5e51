using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>
    /// One JSON message on the notify socket. Server to client: a record (<see cref="type"/>,
    /// <see cref="id"/>, <see cref="data"/>; <see cref="removed"/> when it is gone), "complete" when
    /// a listing is sent, "error" when a request is refused. Client to server: <see cref="listen"/>
    /// with a topic and optionally an id.
    /// </summary>
    public class NotifyMessage
    {
        public const string User = "user", Room = "room", Object = "object", Role = "role", Policy = "policy", Product = "product",
            Customer = "customer", Self = "self", ServerMeta = "servermeta", Complete = "complete", Error = "error";

        public string type;
        public string id;
        public JToken data;
        public bool removed;
        /// <summary>For "complete" and "error": the topic the request was about.</summary>
        public string topic;
        public int status;
        public string listen;
    }

    /// <summary>A member of a space, as the notify socket and REST send it.</summary>
    public class NotifyRoomMemberData
    {
        public string userId;
        public string[] roles = Array.Empty<string>();
        public DateTime? inviteDate;
        public DateTime? lastAccess;
        public bool hidden;
        public bool quickAccess;
        public int userSort;
    }

    /// <summary>A space as the notify socket sends it.</summary>
    public class NotifyRoomData
    {
        public string _id;
        public string name;
        public string description;
        public string ownerId;
        /// <summary>RoomMetadata.Types.RoomAccess by name: "Public", "Locked", "Archived", "RoomDeleted".</summary>
        public string access;
        public string thumbnailUrl;
        public DateTime createdAt;
        public DateTime modifiedAt;
        public bool isTemplate;
        /// <summary>"space", or "instance" for a space made for one session and not listed.</summary>
        public string roomType;
        /// <summary>The customer the space belongs to; empty for the product's own (system) templates.</summary>
        public string customerId;
        public bool watermarkEnabled;
        public int roomUserSort;
        /// <summary>For templates: "system", "customer" or "user".</summary>
        public string templateScope;
        public Dictionary<string, NotifyRoomMemberData> members = new Dictionary<string, NotifyRoomMemberData>();
        /// <summary>Connection ids of those in the space now.</summary>
        public string[] activeConnections = Array.Empty<string>();
    }

    /// <summary>A member of a content object: a user, the customer's project, the system...</summary>
    public class NotifyObjectMemberData
    {
        public string entityId;
        public string entityType;
        public string userSet;
        /// <summary>ObjectMemberAccess by name ("View", "RW", "Owner"...).</summary>
        public string access;
        public bool quickAccess;
        public string userCategory;
        public int userSort;
    }

    /// <summary>Where an imported object came from, and how far its import is.</summary>
    public class NotifyImportSourceData
    {
        public string primaryFile;
        public string primaryFileMd5Hash;
        /// <summary>0..1.</summary>
        public float progress;
        public string lastProgressMessage;
    }

    /// <summary>A content object as the notify socket sends it.</summary>
    public class NotifyObjectData : UploadObjectInfo
    {
        public int objectCategory;
        public NotifyImportSourceData importSource;
        public string scriptModuleName;
        public string scriptModuleVersion;
        public List<NotifyObjectMemberData> members = new List<NotifyObjectMemberData>();
    }

    /// <summary>
    /// A role: a named set of permissions, on the customer ("client") or on spaces. Its level orders
    /// roles by power: a user may grant roles up to their own level.
    /// </summary>
    public class NotifyRoleData
    {
        public string _id;
        public string name;
        public string description;
        public bool enabled = true;
        /// <summary>SessionUser.PermissionLevel by name.</summary>
        public string permissionLevel;
        public int level;
        public int uiOrder;
        /// <summary>Role.Types.Application names: "Core", "Space", "Engine", "Invite", "ZalmeRio".</summary>
        public string[] applications = Array.Empty<string>();

        /// <summary>The role as the client keeps it; level and order travel as tags.</summary>
        public Velletra.Comm.Comm.LiveTypes.Role ToPb()
        {
            var r = new Velletra.Comm.Comm.LiveTypes.Role { Id = _id ?? "", Name = name ?? "", Description = description ?? "", Enabled = enabled };
            foreach (var a in applications ?? Array.Empty<string>())
            {
                if (Enum.TryParse(a, true, out Velletra.Comm.Comm.LiveTypes.Role.Types.Application app))
                    r.Applications.Add(app);
            }
            r.Tags.Add(new Velletra.Comm.Comm.LiveTypes.Role.Types.Tag { Key = RoleHelpers.LevelTag, Value = level.ToString() });
            r.Tags.Add(new Velletra.Comm.Comm.LiveTypes.Role.Types.Tag { Key = RoleHelpers.UiOrderTag, Value = uiOrder.ToString() });
            return r;
        }
    }

    /// <summary>A policy: an action allowed to holders of some roles, or to owners.</summary>
    public class NotifyPolicyData
    {
        public string _id;
        public string action;
        public string[] roles = Array.Empty<string>();
        public bool owner;
        public bool enabled = true;
    }

    /// <summary>The user's customer (organisation): settings and licensed features.</summary>
    public class NotifyCustomerData
    {
        public string _id;
        public string name;
        public bool displaySpaceOwner;
        public string watermarkUrl;
        public bool watermarkEnabled;
        public bool readyPlayerMeEnabled;
        public bool policiesActive = true;
        public string[] allowedFeatures = Array.Empty<string>();
        public string[] defaultRoomTemplates = Array.Empty<string>();
        /// <summary>Language codes speech may be transcribed from; null for every language the client knows.</summary>
        public string[] transcriptionLanguages;
        /// <summary>Language codes transcripts may be translated to; null for every language the client knows.</summary>
        public string[] translationLanguages;
        /// <summary>Customer-level ("client") roles of each user.</summary>
        public Dictionary<string, string[]> userRoles = new Dictionary<string, string[]>();
    }
}
