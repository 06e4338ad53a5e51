/*
 * Sends content objects to the server and asks it to work on them. Files go up as raw stream
 * bodies, with their description packed into the query string by Query. A main file creates the
 * object, and later files are added to it by its id. Import, thumbnail, LOD, membership and delete
 * calls then address the object by that id under api/objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>Content objects: upload, cloud import, thumbnail and LOD work, membership and deletion.</summary>
    public class RestContentCommunication : RestCommunicationBase
    {
        /// <summary>
        /// Never sent as JSON: Query turns every field into a query parameter, and the file itself
        /// is the request body.
        /// </summary>
        public class UploadObjectRequest
        {
            public string filename;
            public string name;
            public ObjectAssetCategoryEnum assetCategory;
            public string assetCategoryParameter;
            public long filelength;
            public UploadObjectInfoCategory category;
            public ObjectUsageEnumRest usage;
            public string keyword1;
            /// <summary>MD5 of the file, lower-case hex.</summary>
            public string md5Hash;
        }

        public class ImportObjectSimpleRequest
        {
            public string localFilename;
            public string name;
            public List<string> dependentFiles = new List<string>();
            /// <summary>The importer's settings, passed on as they are.</summary>
            public object importSettings;
        }

        public class ImportRequestBody
        {
            public object importSettings;
        }

        public class UpdateObjectMemberRequest
        {
            /// <summary>"" to make the object browsable to the entity, "nonbrowsable" to hide it.</summary>
            public string userSet;
            public string access;
        }

        public RestContentCommunication(RestApiEndpoint endpoint, INetworkRequestImplementation network) : base(endpoint, network)
        {
        }

        /// <summary>
        /// Strings are escaped, enums go in by name and the length as digits. Example: filename "a
        /// b.fbx" with no name gives filename=a%20b.fbx&amp;name=&amp;assetCategory=Original and so
        /// on.
        /// </summary>
        private static string Query(UploadObjectRequest r) =>
            $"filename={E(r.filename)}&name={E(r.name)}&assetCategory={r.assetCategory}&assetCategoryParameter={E(r.assetCategoryParameter)}" +
            $"&filelength={r.filelength}&category={r.category}&usage={r.usage}&keyword1={E(r.keyword1)}&md5Hash={E(r.md5Hash)}";

        /// <summary>Makes a new object with the stream as its first asset.</summary>
        public Task<UploadObjectInfo> PostUploadObject(UploadObjectRequest req, Stream data, IProcessFeedback pf = null) =>
            PostBinary<UploadObjectInfo>("api/objects?" + Query(req), data, pf);

        /// <summary>Adds (or replaces) one asset of an existing object.</summary>
        public Task<UploadObjectInfo> PostUploadAsset(UploadObjectInfo ob, UploadObjectRequest req, Stream data, IProcessFeedback pf = null) =>
            PostBinary<UploadObjectInfo>($"api/objects/{E(ob._id)}/assets?" + Query(req), data, pf);

        /// <summary>
        /// Uploads a local file and the files it depends on (textures of a model...) and asks the
        /// server to import them into the product's own format.
        /// </summary>
        public async Task<UploadObjectInfo> PostRequestObjectImport(ImportObjectSimpleRequest req, IProcessFeedback pf = null)
        {
            // The main file must be uploaded first, because its returned _id is the address for
            // the dependent files and the import request.
            UploadObjectInfo ob;
            using (var fs = File.OpenRead(req.localFilename))
            {
                // The stream is closed as soon as this upload has finished, before any dependent
                // file is opened.
                ob = await PostUploadObject(new UploadObjectRequest
                {
                    filename = Path.GetFileName(req.localFilename),
                    name = req.name,
                    assetCategory = ObjectAssetCategoryEnum.Original,
                    filelength = fs.Length,
                    category = UploadObjectInfoCategory.Asset,
                    usage = ObjectUsageEnumRest.Render,
                }, fs, pf);
            }

            // A null list counts as empty. Each file is uploaded and closed before the next one is
            // opened. Its bare file name becomes the asset category parameter. If any upload
            // throws, the rest and the import are not sent, and nothing here removes the object
            // already created.
            foreach (var dep in req.dependentFiles ?? new List<string>())
            {
                using (var fs = File.OpenRead(dep))
                {
                    await PostUploadAsset(ob, new UploadObjectRequest
                    {
                        filename = Path.GetFileName(dep),
                        assetCategory = ObjectAssetCategoryEnum.AssetDataSource,
                        assetCategoryParameter = Path.GetFileName(dep),
                        filelength = fs.Length,
                        category = UploadObjectInfoCategory.Asset,
                    }, fs, pf);
                }
            }

            // The importer settings go in a JSON object; null settings are left out by
            // JsonSettings.
            return await PostJson<UploadObjectInfo>($"api/objects/{E(ob._id)}/import", new ImportRequestBody { importSettings = req.importSettings }, pf);
        }

        /// <summary>
        /// No body is given, so "{}" is sent.
        /// </summary>
        public Task<UploadObjectInfo> PostObjectRequestWorkThumbnail(string objectId) => PostJson<UploadObjectInfo>($"api/objects/{E(objectId)}/work/thumbnail", null);

        public Task<UploadObjectInfo> PostObjectRequestWorkLOD(string objectId) => PostJson<UploadObjectInfo>($"api/objects/{E(objectId)}/work/lod", null);

        /// <summary>
        /// The entity type goes into the path by its enum name; the object and entity ids are
        /// escaped.
        /// </summary>
        public Task<UploadObjectInfo> PostObjectMemberAsync(string objectId, string entityId, ObjectMemberEntityType entityType, UpdateObjectMemberRequest req) =>
            PostJson<UploadObjectInfo>($"api/objects/{E(objectId)}/members/{entityType}/{E(entityId)}", req);

        public Task<CommIdResult> DeleteObjectAsync(string objectId) => DeleteJson<CommIdResult>($"api/objects/{E(objectId)}");
    }
}
