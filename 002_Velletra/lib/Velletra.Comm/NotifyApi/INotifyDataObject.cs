using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>A member of a content object (who may see or use it), kept current.</summary>
    public interface INotifyDataObjectMember
    {
        string EntityId { get; }
        ObjectMemberEntityType EntityType { get; }
        /// <summary>"" when the object is offered to the entity's users, "nonbrowsable" when hidden.</summary>
        IReadonlySetting<string> UserSet { get; }
        IReadonlySetting<ObjectMemberAccess> Access { get; }
        /// <summary>Whether the object is in the entity's quick-access list.</summary>
        IReadonlySetting<bool> QuickAccess { get; }
        /// <summary>The library category the entity filed it under; "uncategorized" when none.</summary>
        IReadonlySetting<string> UserCategory { get; }
        /// <summary>Where the entity lists the object.</summary>
        IReadonlySetting<int> UserSort { get; }
    }

    /// <summary>A content object of the library as the notify socket keeps it current.</summary>
    public interface INotifyDataObject
    {
        string Id { get; }
        string CreatorId { get; }
        DateTime CreationTime { get; }
        string Filename { get; }
        IReadonlySetting<string> Name { get; }
        IReadonlySetting<ObjectCategoryEnum> Category { get; }
        IReadonlySetting<ObjectUsageEnum> Usage { get; }
        IReadonlySetting<NotifyHoloMetadata> HoloMetadata { get; }
        IReadonlySetting<NotifyScriptMetadata> ScriptMetadata { get; }
        /// <summary>Null for an object that was not imported.</summary>
        IReadonlySetting<NotifyImportSource> ImportSource { get; }
        IReadonlySetting<ObjectAssetDataInfo> Thumbnail { get; }
        IReadOnlyDictionary<string, string> Metadata { get; }
        Dictionary<ObjectAssetIdentifier, ObjectAssetDataInfo> Assets { get; }
        IReadonlyNotifyDictionary<string, INotifyDataObjectMember> Members { get; }
        /// <summary>The membership through which the local user sees the object.</summary>
        IReadonlySetting<INotifyDataObjectMember> ConnectedMember { get; }

        IReadonlySetting<string> GetDisplayName();
        string GetDisplayNameValue();
        /// <summary>".fbx", ".png"... of the uploaded file, lower case.</summary>
        string GetFilenameExtension();
        UploadObjectInfo ToUoiDeprecateMe();
    }
}
