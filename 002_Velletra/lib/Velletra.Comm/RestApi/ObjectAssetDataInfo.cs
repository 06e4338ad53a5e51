namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// One stored file of a content object: which asset it is, where to fetch it, its size and
    /// MD5 content hash (lower-case hex, as <see cref="Velletra.Comm.Content.ContentHash"/> makes it), and, for encrypted content, the key (base64 AES key and IV) to decrypt it with.
    /// </summary>
    public class ObjectAssetDataInfo : ObjectAssetIdentifier
    {
        public string key;
        public string url;
        public string filename;
        public long length;
        public string md5Hash;
        public string contentType;
        public string encryptionKey;
        public string encryptionIv;
    }
}
