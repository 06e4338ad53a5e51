// Stand-in for the Ready Player Me SDK's metadata downloader. The avatar service can't be had from
// this machine, so a download fails as a network failure would; the local metadata cache is real.
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;

namespace ReadyPlayerMe
{
    public class MetadataDownloader
    {
        public Action<AvatarMetadata> OnCompleted;
        public Action<FailureType, string> OnFailed;

        public IEnumerator Download(string url)
        {
            yield return null;
            OnFailed?.Invoke(FailureType.MetadataDownloadError, $"Failed to download metadata from '{url}': the avatar service cannot be reached");
        }

        public AvatarMetadata LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return new AvatarMetadata();
            }
            return JsonConvert.DeserializeObject<AvatarMetadata>(File.ReadAllText(path)) ?? new AvatarMetadata();
        }

        public void SaveToFile(AvatarMetadata metadata, string guid, string path, bool saveInProjectFolder)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(metadata));
        }
    }
}
