// Stand-in for the Ready Player Me SDK's model downloader: the avatar's .glb fetched over HTTP from
// the address given and kept in the local cache file.
using System;
using System.Collections;
using System.IO;
using UnityEngine.Networking;

namespace ReadyPlayerMe
{
    public class AvatarDownloader
    {
        public Action<byte[]> OnCompleted;
        public Action<FailureType, string> OnFailed;

        public IEnumerator DownloadIntoFile(string url, string guid, string path)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success)
                {
                    OnFailed?.Invoke(FailureType.ModelDownloadError, $"Failed to download avatar model from '{url}': {request.error}");
                    yield break;
                }
                var bytes = request.downloadHandler.data;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, bytes);
                OnCompleted?.Invoke(bytes);
            }
        }
    }
}
