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
        string UserSet { get; }
        string Access { get; }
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
        IReadonlySetting<ObjectUsageEnumRest> Usage { get; }
        IReadonlySetting<NotifyHoloMetadata> HoloMetadata { get; }
        IReadonlySetting<NotifyScriptMetadata> ScriptMetadata { get; }
        IReadonlySetting<string> ImportSource { get; }
        IReadonlySetting<ObjectAssetDataInfo> Thumbnail { get; }
        IReadOnlyDictionary<string, string> Metadata { get; }
        IReadOnlyDictionary<ObjectAssetIdentifier, ObjectAssetDataInfo> Assets { get; }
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
