// Stand-in for the Ready Player Me SDK's metadata downloader: the avatar's metadata (body type,
// outfit gender) fetched over HTTP from the address given, its last change from the response's
// Last-Modified header (or the metadata's updatedAt); the local metadata cache is real.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;

namespace ReadyPlayerMe
{
    public class MetadataDownloader
    {
        public Action<AvatarMetadata> OnCompleted;
        public Action<FailureType, string> OnFailed;

        public IEnumerator Download(string url)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success)
                {
                    OnFailed?.Invoke(FailureType.MetadataDownloadError, $"Failed to download metadata from '{url}': {request.error}");
                    yield break;
                }
                AvatarMetadata metadata;
                try
                {
                    metadata = Parse(request.downloadHandler.text, request.GetResponseHeader("Last-Modified"));
                }
                catch (JsonException e)
                {
                    OnFailed?.Invoke(FailureType.MetadataDownloadError, $"Unreadable metadata from '{url}': {e.Message}");
                    yield break;
                }
                OnCompleted?.Invoke(metadata);
            }
        }

        /// <summary>The service's metadata: "bodyType" fullbody/halfbody, "outfitGender" masculine/feminine, "updatedAt".</summary>
        private static AvatarMetadata Parse(string json, string lastModified)
        {
            var o = JObject.Parse(json);
            var metadata = new AvatarMetadata
            {
                BodyType = (string)o["bodyType"] == "halfbody" ? BodyType.HalfBody : (string)o["bodyType"] == "fullbody" ? BodyType.FullBody : BodyType.None,
                OutfitGender = (string)o["outfitGender"] == "masculine" ? OutfitGender.Masculine : (string)o["outfitGender"] == "feminine" ? OutfitGender.Feminine : OutfitGender.None,
            };
            if (DateTime.TryParse(lastModified, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var modified))
                metadata.LastModified = modified;
            else if (o["updatedAt"] != null)
                metadata.LastModified = o["updatedAt"].ToObject<DateTime>().ToUniversalTime();
            return metadata;
        }

        public AvatarMetadata LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return new AvatarMetadata();
            }
            return JsonConvert.DeserializeObject<AvatarMetadata>(File.ReadAllText(path)) ?? new AvatarMetadata();
        }

        /// <summary>
        /// guid and saveInProjectFolder are not used here, and the folder made is the one holding
        /// path. The SDK's own method makes its avatar folder from guid and saveInProjectFolder
        /// before it writes the file.
        /// </summary>
        public void SaveToFile(AvatarMetadata metadata, string guid, string path, bool saveInProjectFolder)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(metadata));
        }
    }
}
