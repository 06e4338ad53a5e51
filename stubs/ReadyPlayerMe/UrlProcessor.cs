// Stand-in for the Ready Player Me SDK's URL processor: turns an avatar's .glb URL into the model
// and metadata URLs and the local cache paths under the persistent data folder.
using System;
using System.IO;
using UnityEngine;

namespace ReadyPlayerMe
{
    public class UrlProcessor
    {
        public Action<AvatarUri> OnCompleted;
        public Action<FailureType, string> OnFailed;

        public void Create(string url)
        {
            if (!Uri.TryCreate(url?.Trim(), UriKind.Absolute, out var uri) || !uri.AbsolutePath.EndsWith(".glb", StringComparison.OrdinalIgnoreCase))
            {
                OnFailed?.Invoke(FailureType.UrlProcessError, $"Invalid avatar URL '{url}': a URL ending in .glb is expected");
                return;
            }

            string guid = Path.GetFileNameWithoutExtension(uri.AbsolutePath);
            string folder = Path.Combine(Application.persistentDataPath, "Avatars", guid);
            string modelUrl = uri.GetLeftPart(UriPartial.Path);
            OnCompleted?.Invoke(new AvatarUri
            {
                Guid = guid,
                ModelUrl = modelUrl,
                LocalModelPath = Path.Combine(folder, guid + ".glb"),
                MetadataUrl = modelUrl.Substring(0, modelUrl.Length - ".glb".Length) + ".json",
                LocalMetadataPath = Path.Combine(folder, guid + ".json")
            });
        }
    }
}
