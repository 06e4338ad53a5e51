using System;
using System.Collections.Generic;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>A content object as the REST API returns it: identity, kind, owner and stored assets.</summary>
    public class UploadObjectInfo
    {
        public string _id;
        public string name;
        public string filename;
        public UploadObjectInfoCategory category;
        public ObjectUsageEnumRest usage;
        public string creatorId;
        public DateTime createdAt;
        public string thumbnailUrl;
        public Dictionary<string, string> metadata;
        public UploadObjectHoloMetadata holoMetadata;
        /// <summary>Keyed by <see cref="ObjectAssetIdentifier.ToKey"/>.</summary>
        public Dictionary<string, ObjectAssetDataInfo> assets = new Dictionary<string, ObjectAssetDataInfo>();
    }
}
