/*
 * Data shapes for custom object metadata: serializable keys each holding a list of id/name values,
 * plus column settings that link a library column to a metadata key.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

    [Serializable]
    public class CustomDataObjectMetadataKey {
        public string Id;
        public string Name;
        public CustomDataObjectMetadataValue[] Values = new CustomDataObjectMetadataValue[0];
    }
    
    [Serializable]
    public class CustomDataObjectMetadataValue {
        public string Id;
        public string Name;
    }

    public class CustomDataObjectLibraryColumnInfo {
        public string Name;
        public string MetadataSourceKeyId;
        public string WellKnownKeyId;
        public float ColumnWidth;
    }
