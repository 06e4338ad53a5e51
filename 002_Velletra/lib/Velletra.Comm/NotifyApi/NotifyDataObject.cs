/*
 * Turns object records from the notify feed into live objects whose fields are settings.
 * NotifyDataObject.Update receives every new record for an object: it replaces plain values,
 * reuses the existing import-source object, and merges the member list in place using a
 * type-and-id key. After each merge it picks the local user's membership into ConnectedMember. The
 * user and customer ids come from getters passed in at construction, so a change of login is seen
 * on the next refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>
    /// One entity's access to an object; the entity's identity is fixed at construction, and Update
    /// changes only the settings.
    /// </summary>
    public class NotifyDataObjectMember : INotifyDataObjectMember
    {
        private readonly Setting<string> userSet = new Setting<string>();
        private readonly Setting<ObjectMemberAccess> access = new Setting<ObjectMemberAccess>();
        private readonly Setting<bool> quickAccess = new Setting<bool>();
        private readonly Setting<string> userCategory = new Setting<string>();
        private readonly Setting<int> userSort = new Setting<int>();

        public NotifyDataObjectMember(NotifyObjectMemberData d)
        {
            EntityId = d.entityId;
            // The type is parsed case-insensitively, so "USER" gives User; an unknown or missing
            // type becomes Nobody.
            EntityType = Enum.TryParse(d.entityType, true, out ObjectMemberEntityType t) ? t : ObjectMemberEntityType.Nobody;
            Update(d);
        }

        public string EntityId { get; }
        public ObjectMemberEntityType EntityType { get; }
        public IReadonlySetting<string> UserSet => userSet;
        public IReadonlySetting<ObjectMemberAccess> Access => access;
        public IReadonlySetting<bool> QuickAccess => quickAccess;
        public IReadonlySetting<string> UserCategory => userCategory;
        public IReadonlySetting<int> UserSort => userSort;

        public void Update(NotifyObjectMemberData d)
        {
            userSet.Value = d.userSet;
            // An unknown or missing access string falls back to None.
            access.Value = Enum.TryParse(d.access, true, out ObjectMemberAccess a) ? a : ObjectMemberAccess.None;
            quickAccess.Value = d.quickAccess;
            // A null category is stored as "uncategorized", so Update never leaves this setting
            // null.
            userCategory.Value = d.userCategory ?? "uncategorized";
            userSort.Value = d.userSort;
        }
    }

    public class NotifyDataObject : INotifyDataObject
    {
        private readonly Setting<string> name = new Setting<string>();
        private readonly Setting<ObjectCategoryEnum> category = new Setting<ObjectCategoryEnum>();
        private readonly Setting<ObjectUsageEnum> usage = new Setting<ObjectUsageEnum>();
        private readonly Setting<NotifyHoloMetadata> holoMetadata = new Setting<NotifyHoloMetadata>();
        private readonly Setting<NotifyScriptMetadata> scriptMetadata = new Setting<NotifyScriptMetadata>();
        private readonly Setting<NotifyImportSource> importSource = new Setting<NotifyImportSource>();
        private readonly Setting<ObjectAssetDataInfo> thumbnail = new Setting<ObjectAssetDataInfo>();
        private readonly NotifyDictionary<string, INotifyDataObjectMember> members = new NotifyDictionary<string, INotifyDataObjectMember>();
        private readonly Setting<INotifyDataObjectMember> connectedMember = new Setting<INotifyDataObjectMember>();
        private readonly Func<string> localUserId;
        private readonly Func<string> localCustomerId;
        /// <summary>
        /// The last record given to Update; CreatorId, CreationTime and Filename read from it.
        /// </summary>
        private NotifyObjectData data;

        public NotifyDataObject(string id, NotifyObjectData d, Func<string> localUserId, Func<string> localCustomerId)
        {
            Id = id;
            this.localUserId = localUserId;
            this.localCustomerId = localCustomerId;
            Update(d);
        }

        public string Id { get; }
        public string CreatorId => data.creatorId;
        public DateTime CreationTime => data.createdAt;
        public string Filename => data.filename;
        public IReadonlySetting<string> Name => name;
        public IReadonlySetting<ObjectCategoryEnum> Category => category;
        public IReadonlySetting<ObjectUsageEnum> Usage => usage;
        public IReadonlySetting<NotifyHoloMetadata> HoloMetadata => holoMetadata;
        public IReadonlySetting<NotifyScriptMetadata> ScriptMetadata => scriptMetadata;
        public IReadonlySetting<NotifyImportSource> ImportSource => importSource;
        public IReadonlySetting<ObjectAssetDataInfo> Thumbnail => thumbnail;
        public IReadOnlyDictionary<string, string> Metadata { get; private set; } = new Dictionary<string, string>();
        public Dictionary<ObjectAssetIdentifier, ObjectAssetDataInfo> Assets { get; private set; } = new Dictionary<ObjectAssetIdentifier, ObjectAssetDataInfo>();
        public IReadonlyNotifyDictionary<string, INotifyDataObjectMember> Members => members;
        public IReadonlySetting<INotifyDataObjectMember> ConnectedMember => connectedMember;

        public void Update(NotifyObjectData d)
        {
            data = d;
            name.Value = d.name;
            // The number is cast directly, so a number with no enum member becomes an unnamed
            // value instead of a default.
            category.Value = (ObjectCategoryEnum)d.objectCategory;
            usage.Value = ToLiveUsage(d.usage);
            holoMetadata.Value = NotifyHoloMetadata.From(d.holoMetadata);
            scriptMetadata.Value = d.scriptModuleName == null ? null : new NotifyScriptMetadata { ModuleName = d.scriptModuleName, ModuleVersion = d.scriptModuleVersion };
            // An existing import source is updated in place, so anything holding its Progress
            // setting keeps the same object. A new one is created only when the record first
            // carries an import source, and the setting is set to null when the record drops it.
            if (d.importSource == null)
                importSource.Value = null;
            else if (importSource.Value == null)
                importSource.Value = new NotifyImportSource(d.importSource);
            else
                importSource.Value.Update(d.importSource);
            // An empty or missing URL gives no thumbnail.
            thumbnail.Value = string.IsNullOrEmpty(d.thumbnailUrl) ? null : new ObjectAssetDataInfo { key = "thumbnail", url = d.thumbnailUrl };
            Metadata = d.metadata ?? new Dictionary<string, string>();
            // Asset keys become identifiers through ObjectAssetIdentifier.FromKey, and a new
            // dictionary is built on every update.
            Assets = (d.assets ?? new Dictionary<string, ObjectAssetDataInfo>()).ToDictionary(kv => ObjectAssetIdentifier.FromKey(kv.Key), kv => kv.Value);

            // Members are keyed by their raw type and id, for example "user:abc". Each pair may
            // appear only once per record, and types that differ only in case give different keys.
            var incoming = (d.members ?? new List<NotifyObjectMemberData>()).ToDictionary(m => $"{m.entityType}:{m.entityId}");
            // Members missing from the record are removed first; ToList copies the keys so the
            // dictionary is not changed while it is enumerated.
            foreach (var k in members.Keys.Where(k => !incoming.ContainsKey(k)).ToList())
                members.Remove(k);
            foreach (var kv in incoming)
            {
                // Existing members are updated in place so references to them stay valid; only new
                // keys get new objects.
                if (members.TryGetValue(kv.Key, out var m))
                    ((NotifyDataObjectMember)m).Update(kv.Value);
                else
                    members[kv.Key] = new NotifyDataObjectMember(kv.Value);
            }
            // Runs after the merge, since the chosen member may just have been added or removed.
            RefreshConnectedMember();
        }

        /// <summary>What an upload was for, as the live messages name uses.</summary>
        public static ObjectUsageEnum ToLiveUsage(ObjectUsageEnumRest u)
        {
            // Names are mapped one by one where the two enums differ; for example, Skybox becomes
            // Lighting. Any value not listed becomes None, which is distinct from Undefined.
            switch (u)
            {
                case ObjectUsageEnumRest.Undefined: return ObjectUsageEnum.Undefined;
                case ObjectUsageEnumRest.Skybox: return ObjectUsageEnum.Lighting;
                case ObjectUsageEnumRest.FullAvatar: return ObjectUsageEnum.AvatarBody;
                case ObjectUsageEnumRest.AvatarHand: return ObjectUsageEnum.AvatarHands;
                case ObjectUsageEnumRest.ARTracker: return ObjectUsageEnum.ArTracker;
                case ObjectUsageEnumRest.ImageMaterial: return ObjectUsageEnum.ImageTag;
                case ObjectUsageEnumRest.ColorMapMaterial: return ObjectUsageEnum.Texture;
                case ObjectUsageEnumRest.NormalMapMaterial: return ObjectUsageEnum.NormalMap;
                case ObjectUsageEnumRest.AssetLibraryAvatar: return ObjectUsageEnum.AssetLibraryAvatar;
                default: return ObjectUsageEnum.None;
            }
        }

        /// <summary>The user's own membership first, then the customer's project, then any other.</summary>
        public void RefreshConnectedMember()
        {
            // The ids are read at call time, so a refresh after login picks up the new user and
            // customer.
            var uid = localUserId();
            var cid = localCustomerId();
            // Example: with members user:u1, project:c1 and one of a third type, local user u1
            // gets the user entry, user u2 of customer c1 gets the project entry, and anyone else
            // gets the third. The result is null if nothing matches.
            connectedMember.Value = members.Values.FirstOrDefault(m => m.EntityType == ObjectMemberEntityType.User && m.EntityId == uid)
                ?? members.Values.FirstOrDefault(m => m.EntityType == ObjectMemberEntityType.Project && m.EntityId == cid)
                ?? members.Values.FirstOrDefault(m => m.EntityType != ObjectMemberEntityType.User && m.EntityType != ObjectMemberEntityType.Project);
        }

        /// <summary>
        /// A blank or whitespace name falls back to the filename; for example, name " " with file
        /// "chair.fbx" gives "chair.fbx".
        /// </summary>
        public IReadonlySetting<string> GetDisplayName() => name.Translating(n => string.IsNullOrWhiteSpace(n) ? Filename : n);

        public string GetDisplayNameValue() => string.IsNullOrWhiteSpace(name.Value) ? Filename : name.Value;

        /// <summary>
        /// The result is lower-cased and keeps the dot, so "Chair.FBX" gives ".fbx"; a null
        /// filename gives an empty string.
        /// </summary>
        public string GetFilenameExtension() => Path.GetExtension(Filename ?? "").ToLowerInvariant();

        public UploadObjectInfo ToUoiDeprecateMe() => data;
    }
}
