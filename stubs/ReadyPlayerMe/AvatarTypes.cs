// Stand-in for the Ready Player Me SDK's avatar data types, with the members this code's fork adds
// (CompletionEventArgs.parent, trackedId and id).
using System;
using UnityEngine;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace ReadyPlayerMe
{
    public enum FailureType
    {
        None,
        UrlProcessError,
        MetadataDownloadError,
        ModelDownloadError,
        ModelImportError,
        AvatarPostProcessError
    }

    public enum BodyType
    {
        None,
        FullBody,
        HalfBody
    }

    public enum OutfitGender
    {
        None,
        Masculine,
        Feminine
    }

    public class AvatarUri
    {
        public string Guid;
        public string ModelUrl;
        public string LocalModelPath;
        public string MetadataUrl;
        public string LocalMetadataPath;
    }

    public class AvatarMetadata
    {
        public BodyType BodyType;
        public OutfitGender OutfitGender;
        public DateTime LastModified;
        public bool IsValid;
    }

    public class FailureEventArgs : EventArgs
    {
        public FailureType Type { get; set; }
        public string Url { get; set; }
        public string Message { get; set; }
    }

    public class CompletionEventArgs : EventArgs
    {
        public GameObject Avatar { get; set; }
        public string Url { get; set; }
        public AvatarMetadata Metadata { get; set; }
        public GameObject parent { get; set; }
        public IReadonlySetting<AvatarSelectionDataLive> trackedId { get; set; }
        public AvatarSelectionDataLive id { get; set; }
    }
}
