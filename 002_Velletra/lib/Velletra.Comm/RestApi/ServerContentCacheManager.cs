using System;
using System.IO;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// Fetches content objects' files from the server and keeps them in a local cache keyed by
    /// object, asset and MD5 content hash; uploads new content unless the same file was uploaded
    /// before.
    /// </summary>
    public class ServerContentCacheManager
    {
        /// <summary>Processes one fetched file: the object, its data, the data's length.</summary>
        public delegate Task<T> ContentProcessorDelegate<T>(UploadObjectInfo uoi, Stream data, long length, IProcessFeedback pf);

        private readonly INetworkRequestImplementation network;
        private RestApiEndpoint endpoint;

        /// <summary>Where fetched files are kept.</summary>
        public static string CachePath { get; set; } = Path.Combine(Path.GetTempPath(), "VelletraContentCache");

        public ServerContentCacheManager(INetworkRequestImplementation network)
        {
            this.network = network;
        }

        public void SetEndpoint(RestApiEndpoint ep)
        {
            endpoint = ep;
        }

        private static string Safe(string s) => string.Concat((s ?? "").Split(Path.GetInvalidFileNameChars()));

        private string CacheFile(UploadObjectInfo uoi, string assetKey, string hash) =>
            Path.Combine(CachePath, Safe(uoi._id), Safe(assetKey) + "_" + Safe(hash ?? "nohash"));

        /// <summary>The file's bytes, from the cache or (then cached) from the server; throws <see cref="ErrorInfo"/> on refusal.</summary>
        private async Task<string> Fetch(UploadObjectInfo uoi, string assetKey, string url, string hash, IProcessFeedback pf)
        {
            var path = CacheFile(uoi, assetKey, hash);
            if (hash != null && File.Exists(path))
                return path;

            var uri = endpoint.GetUriForRemoteContent(url) ?? throw new ErrorInfo($"Object {uoi._id} has no address for asset {assetKey}.");
            var req = network.Get(uri);
            if (endpoint.AuthorizationToken != null)
                req.AddHeader("Authorization", "Bearer " + endpoint.AuthorizationToken);
            var res = await req.RunAsyncBinary(pf);
            if (res.code >= 400)
            {
                var text = new StreamReader(res.@yield).ReadToEnd();
                RestCommunicationBase.ThrowIfError(res.code, text);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var tmp = path + ".part";
            using (var fs = File.Create(tmp))
                await res.@yield.CopyToAsync(fs);
            File.Move(tmp, path, true);
            return path;
        }

        /// <summary>Fetches (or reads from the cache) one asset and hands it to <paramref name="process"/>.</summary>
        public async Task<T> GetAndDecryptObject<T>(UploadObjectInfo uoi, ObjectAssetDataInfo asset, ContentProcessorDelegate<T> process, IProcessFeedback pf = null)
        {
            var path = await Fetch(uoi, asset.key ?? "asset", asset.url, asset.md5Hash, pf);
            pf?.CancelToken.ThrowIfCancellationRequested();
            using (var fs = File.OpenRead(path))
                return await process(uoi, fs, fs.Length, pf);
        }

        /// <summary>Fetches the object's thumbnail image; default when it has none.</summary>
        public async Task<T> GetObjectThumbnail<T>(UploadObjectInfo uoi, ContentProcessorDelegate<T> process, IProcessFeedback pf = null)
        {
            if (string.IsNullOrEmpty(uoi.thumbnailUrl))
                return default;
            var path = await Fetch(uoi, "thumbnail", uoi.thumbnailUrl, null, pf);
            using (var fs = File.OpenRead(path))
                return await process(uoi, fs, fs.Length, pf);
        }

        /// <summary>
        /// The asset an uploaded file is kept as: where the object types read it from (a script
        /// its source, a video its default asset), the canonical form for everything else.
        /// </summary>
        private static ObjectAssetCategoryEnum AssetCategoryOf(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".js":
                    return ObjectAssetCategoryEnum.AssetDataSource;
                case ".mp4":
                case ".mov":
                case ".webm":
                case ".m4v":
                    return new ObjectAssetIdentifier().assetCategory;
                default:
                    return ObjectAssetCategoryEnum.Canonical;
            }
        }

        /// <summary>
        /// Uploads a local file as a new content object and returns its id. When the server already
        /// holds an object of this user with the same content hash, that object's id is returned.
        /// </summary>
        public async Task<string> UploadPotentiallyNewObject(string file, string userId, ObjectUsageEnumRest usage, IProcessFeedback pf = null, string name = null)
        {
            var rest = new RestContentCommunication(endpoint, network);
            var hash = Content.ContentHash.Md5ForFile(file);
            using (var fs = File.OpenRead(file))
            {
                var ob = await rest.PostUploadObject(new RestContentCommunication.UploadObjectRequest
                {
                    filename = Path.GetFileName(file),
                    name = name ?? Path.GetFileNameWithoutExtension(file),
                    assetCategory = AssetCategoryOf(file),
                    filelength = fs.Length,
                    category = UploadObjectInfoCategory.Asset,
                    usage = usage,
                    md5Hash = hash,
                }, fs, pf);
                return ob._id;
            }
        }
    }
}
