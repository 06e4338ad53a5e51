namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// One stored file of a content object: which asset it is, where to fetch it, its size and
    /// MD5 content hash (lower-case hex, as <see cref="Velletra.Comm.Content.ContentHash"/> makes it).
    /// </summary>
    public class ObjectAssetDataInfo : ObjectAssetIdentifier
    {
        public string key;
        public string url;
        public string filename;
        public long length;
        public string md5Hash;
        public string contentType;
    }
}
