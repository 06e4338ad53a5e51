// Stand-in for the Ready Player Me SDK's model downloader. The avatar service can't be had from this
// machine, so a download fails as a network failure would.
using System;
using System.Collections;

namespace ReadyPlayerMe
{
    public class AvatarDownloader
    {
        public Action<byte[]> OnCompleted;
        public Action<FailureType, string> OnFailed;

        public IEnumerator DownloadIntoFile(string url, string guid, string path)
        {
            yield return null;
            OnFailed?.Invoke(FailureType.ModelDownloadError, $"Failed to download avatar model from '{url}': the avatar service cannot be reached");
        }
    }
}
