// Stands in for the Velletra server's REST API for content objects: upload, import (converted by
// the importer stand-in), thumbnail and LOD work, membership and deletion.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Holo.ImportProxy;
using static Velletra.Server.ServerState;

namespace Velletra.Server
{
    public static partial class RestEndpoints
    {
        private static readonly Dictionary<string, ObjectCategoryEnum> categoryByExtension = new Dictionary<string, ObjectCategoryEnum>
        {
            { ".holo", ObjectCategoryEnum.Holo }, { ".holomat", ObjectCategoryEnum.Material }, { ".js", ObjectCategoryEnum.Script }, { ".pdf", ObjectCategoryEnum.Pdf },
            { ".png", ObjectCategoryEnum.Image2d_2 }, { ".jpg", ObjectCategoryEnum.Image2d_2 }, { ".jpeg", ObjectCategoryEnum.Image2d_2 }, { ".bmp", ObjectCategoryEnum.Image2d_2 },
            { ".tga", ObjectCategoryEnum.Image2d_2 }, { ".tif", ObjectCategoryEnum.Image2d_2 }, { ".tiff", ObjectCategoryEnum.Image2d_2 }, { ".webp", ObjectCategoryEnum.Image2d_2 },
            { ".gif", ObjectCategoryEnum.Image2d_2 }, { ".hdr", ObjectCategoryEnum.Lighting_4 }, { ".exr", ObjectCategoryEnum.Lighting_4 },
            { ".mp4", ObjectCategoryEnum.Video }, { ".mov", ObjectCategoryEnum.Video }, { ".webm", ObjectCategoryEnum.Video }, { ".m4v", ObjectCategoryEnum.Video },
        };

        /// <summary>Uploads the server converts with the importer (no object type shows them as they are).</summary>
        private static readonly string[] importedOnUpload = { ".mp3", ".wav", ".ogg", ".txt" };

        private static string ContentTypeOf(string file)
        {
            var ext = Path.GetExtension(file ?? "").ToLowerInvariant();
            switch (ext)
            {
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".tif": return "image/tiff";
                case ".pdf": return "application/pdf";
                case ".js": return "text/javascript";
                case ".mov": return "video/quicktime";
                case ".m4v": return "video/mp4";
                default:
                    if (categoryByExtension.TryGetValue(ext, out var cat) && (cat == ObjectCategoryEnum.Image2d_2 || cat == ObjectCategoryEnum.Video))
                        return (cat == ObjectCategoryEnum.Video ? "video/" : "image/") + ext.Substring(1);
                    return "application/octet-stream";
            }
        }

        private static ObjectAssetDataInfo StoreAsset(ServerState st, HttpContext ctx, byte[] b, out ObjectAssetIdentifier id)
        {
            var filename = Q(ctx, "filename") ?? Q(ctx, "name") ?? "file";
            Enum.TryParse(Q(ctx, "assetCategory"), out ObjectAssetCategoryEnum cat);
            id = new ObjectAssetIdentifier(cat, string.IsNullOrEmpty(Q(ctx, "assetCategoryParameter")) ? null : Q(ctx, "assetCategoryParameter"));
            if (long.TryParse(Q(ctx, "filelength"), out var len) && len != b.Length)
                throw Err(400, "LengthMismatch", $"Expected {len} bytes, received {b.Length}.");
            var hash = Convert.ToHexString(MD5.HashData(b)).ToLowerInvariant();
            if (!string.IsNullOrEmpty(Q(ctx, "md5Hash")) && Q(ctx, "md5Hash") != hash)
                throw Err(400, "HashMismatch", "The file arrived damaged.");
            var ct = ContentTypeOf(filename);
            return new ObjectAssetDataInfo { assetCategory = id.assetCategory, assetCategoryParameter = id.assetCategoryParameter, key = id.ToKey(), filename = filename, length = b.Length, md5Hash = hash, contentType = ct, url = st.Data.StoreFile(filename, ct, b) };
        }

        private static string FileId(string url) => url.Split('/')[3];

        /// <summary>The object keeps the stored file as that asset too.</summary>
        private static void KeepAs(NotifyObjectData ob, ObjectAssetDataInfo file, ObjectAssetIdentifier id) =>
            ob.assets[id.ToKey()] = new ObjectAssetDataInfo { assetCategory = id.assetCategory, key = id.ToKey(), url = file.url, filename = file.filename, length = file.length, md5Hash = file.md5Hash, contentType = file.contentType };

        /// <summary>The object's canonical (and full-quality) asset is that .holo; the import is done.</summary>
        private static void Imported(ServerState st, NotifyObjectData ob, ObjectAssetDataInfo holo)
        {
            foreach (var id in new[] { ObjectAssetIdentifier.SimpleCanonical, new ObjectAssetIdentifier(ObjectAssetCategoryEnum.BaseQuality) })
                KeepAs(ob, holo, id);
            ob.objectCategory = (int)ObjectCategoryEnum.Holo;
            ob.importSource.progress = 1;
            ob.importSource.lastProgressMessage = "Imported";
        }

        /// <summary>Converts the uploaded files (the original and its dependencies, side by side) with the importer and stores the result.</summary>
        private static async Task Import(ServerState st, NotifyObjectData ob, List<(ObjectAssetDataInfo Asset, byte[] Bytes)> sources, ImportSettings settings)
        {
            var dir = Directory.CreateTempSubdirectory("velletra-server-import").FullName;
            string failure = null;
            byte[] holo = null;
            try
            {
                foreach (var (asset, bytes) in sources)
                    File.WriteAllBytes(Path.Combine(dir, Path.GetFileName(asset.assetCategoryParameter ?? asset.filename)), bytes);
                var primary = Path.Combine(dir, Path.GetFileName((sources.FirstOrDefault(x => x.Asset.assetCategory == ObjectAssetCategoryEnum.Original).Asset ?? sources[0].Asset).filename));
                var output = await new ImporterProxy(Path.Combine(AppContext.BaseDirectory, "Importer.dll"))
                    .DoExecuteImport(new[] { primary }, Path.Combine(dir, Path.GetFileNameWithoutExtension(primary) + ".holo"), settings);
                holo = File.ReadAllBytes(output);
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
            lock (st.Lock)
            {
                if (holo == null)
                    ob.importSource.lastProgressMessage = "Import failed: " + failure;
                else
                {
                    var name = Path.GetFileNameWithoutExtension(ob.filename) + ".holo";
                    Imported(st, ob, new ObjectAssetDataInfo { filename = name, length = holo.Length, md5Hash = Convert.ToHexString(MD5.HashData(holo)).ToLowerInvariant(), contentType = "application/octet-stream", url = st.Data.StoreFile(name, "application/octet-stream", holo) });
                }
            }
            st.Notify.Changed("object", ob._id);
        }

        private static NotifyObjectData ObjectOf(HttpContext ctx, ServerState st, ServerUser u)
        {
            var ob = st.Data.objects.FirstOrDefault(o => o._id == R(ctx, "id"));
            if (ob == null || !st.CanSee(u, ob))
                throw Err(404, "ObjectNotFound", "No such content.");
            return ob;
        }

        private static void RequireCreator(ServerState st, ServerUser u, NotifyObjectData ob, string action)
        {
            if (ob.creatorId != u._id && !st.Allowed(u, action))
                throw Err(403, "Forbidden", $"You may not do '{action}' to this content.");
        }

        private static void ContentEndpoints(WebApplication app, ServerState s)
        {
            Map(app, s, "POST", "/api/objects", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                if (u.type == "guest" || !st.Allowed(u, "content:addDataToLibrary"))
                    throw Err(403, "Forbidden", "You may not upload content.");
                if (b.Length == 0)
                    throw Err(400, "EmptyFile", "No file was sent.");
                var asset = StoreAsset(st, ctx, b, out var aid);
                // The same file uploaded again by the same user is the same object.
                var same = st.Data.objects.FirstOrDefault(o => o.creatorId == u._id && o.assets.Values.Any(a => a.md5Hash == asset.md5Hash));
                if (same != null)
                {
                    st.Data.files.Remove(FileId(asset.url));
                    return same;
                }
                Enum.TryParse(Q(ctx, "category"), out UploadObjectInfoCategory category);
                Enum.TryParse(Q(ctx, "usage"), out ObjectUsageEnumRest usage);
                categoryByExtension.TryGetValue(Path.GetExtension(asset.filename).ToLowerInvariant(), out var obCat);
                var ob = new NotifyObjectData
                {
                    _id = ServerData.NewId(), name = Q(ctx, "name") ?? Path.GetFileNameWithoutExtension(asset.filename), filename = asset.filename,
                    category = category, usage = usage, creatorId = u._id, createdAt = DateTime.UtcNow, objectCategory = (int)obCat,
                    metadata = string.IsNullOrEmpty(Q(ctx, "keyword1")) ? new Dictionary<string, string>() : new Dictionary<string, string> { { "keyword1", Q(ctx, "keyword1") } },
                    members = new List<NotifyObjectMemberData> { new NotifyObjectMemberData { entityId = u._id, entityType = ObjectMemberEntityType.User.ToString(), access = "Owner" } },
                };
                ob.assets[aid.ToKey()] = asset;
                // An image or a .holo (a material's .holomat too) is its own full-quality rendition (what clients load to show it).
                if (asset.contentType.StartsWith("image/") || Path.GetExtension(asset.filename).ToLowerInvariant() is ".holo" or ".holomat")
                    KeepAs(ob, asset, new ObjectAssetIdentifier(ObjectAssetCategoryEnum.BaseQuality));
                // An image is its own thumbnail, and its default asset is the file as uploaded (the raw image an exported material carries).
                if (asset.contentType.StartsWith("image/"))
                {
                    ob.thumbnailUrl = asset.url;
                    KeepAs(ob, asset, new ObjectAssetIdentifier());
                }
                // A sound or a text is shown as the .holo the importer makes of it, as an import is.
                if (importedOnUpload.Contains(Path.GetExtension(asset.filename).ToLowerInvariant()))
                {
                    ob.importSource = new NotifyImportSourceData { primaryFile = asset.filename, primaryFileMd5Hash = asset.md5Hash, progress = 0, lastProgressMessage = "Queued for import" };
                    ob.objectCategory = (int)ObjectCategoryEnum.PointCloudImport;
                    Task.Run(() => Import(st, ob, new List<(ObjectAssetDataInfo, byte[])> { (asset, b) }, new ImportSettings()));
                }
                st.Data.objects.Add(ob);
                Changed("object", ob._id);
                return ob;
            });
            Map(app, s, "POST", "/api/objects/{id}/assets", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var ob = ObjectOf(ctx, st, u);
                RequireCreator(st, u, ob, "content:addDataToLibrary");
                var asset = StoreAsset(st, ctx, b, out var aid);
                ob.assets[aid.ToKey()] = asset;
                Changed("object", ob._id);
                return ob;
            });
            Map(app, s, "POST", "/api/objects/{id}/import", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var ob = ObjectOf(ctx, st, u);
                RequireCreator(st, u, ob, "content:addDataToLibrary");
                var original = ob.assets.Values.FirstOrDefault(a => a.assetCategory == ObjectAssetCategoryEnum.Original) ?? throw Err(400, "NothingToImport", "The object has no uploaded original.");
                ob.importSource = new NotifyImportSourceData { primaryFile = original.filename, primaryFileMd5Hash = original.md5Hash, progress = 0, lastProgressMessage = "Queued for import" };
                // A file already in the product's own format is its canonical form; others go
                // through the importer (the stand-in's, beside the server), as the server's workers do.
                if (Path.GetExtension(original.filename).ToLowerInvariant() == ".holo")
                    Imported(st, ob, original);
                else
                {
                    ob.objectCategory = (int)ObjectCategoryEnum.PointCloudImport;
                    var settings = JsonConvert.DeserializeObject<ImportSettings>(JObject.Parse(b.Length == 0 ? "{}" : Encoding.UTF8.GetString(b))["importSettings"]?.ToString() ?? "{}");
                    var sources = ob.assets.Values.Where(a => a.assetCategory == ObjectAssetCategoryEnum.Original || a.assetCategory == ObjectAssetCategoryEnum.AssetDataSource)
                        .Select(a => (a, Convert.FromBase64String(st.Data.files[FileId(a.url)].data))).ToList();
                    Task.Run(() => Import(st, ob, sources, settings));
                }
                Changed("object", ob._id);
                return ob;
            });
            Map(app, s, "POST", "/api/objects/{id}/work/thumbnail", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var ob = ObjectOf(ctx, st, u);
                // An image is its own thumbnail; other kinds wait for a renderer the stand-in does not run.
                var image = ob.assets.Values.FirstOrDefault(a => a.contentType != null && a.contentType.StartsWith("image/"));
                if (image != null)
                    ob.thumbnailUrl = image.url;
                else
                    ob.metadata["thumbnailState"] = "queued";
                Changed("object", ob._id);
                return ob;
            });
            Map(app, s, "POST", "/api/objects/{id}/work/lod", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var ob = ObjectOf(ctx, st, u);
                ob.metadata["lodState"] = "queued";
                Changed("object", ob._id);
                return ob;
            });
            Map(app, s, "POST", "/api/objects/{id}/members/{type}/{entity}", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var ob = ObjectOf(ctx, st, u);
                RequireCreator(st, u, ob, "content:addDataToLibrary");
                var req = Body<RestContentCommunication.UpdateObjectMemberRequest>(b) ?? new RestContentCommunication.UpdateObjectMemberRequest();
                var m = ob.members.FirstOrDefault(x => x.entityType == R(ctx, "type") && x.entityId == R(ctx, "entity"));
                if (m == null)
                    ob.members.Add(m = new NotifyObjectMemberData { entityType = R(ctx, "type"), entityId = R(ctx, "entity") });
                m.userSet = req.userSet;
                m.access = req.access ?? m.access;
                Changed("object", ob._id);
                return ob;
            });
            Map(app, s, "DELETE", "/api/objects/{id}", (ctx, st, b) =>
            {
                var u = Caller(ctx, st);
                var ob = ObjectOf(ctx, st, u);
                RequireCreator(st, u, ob, "content:addDataToLibrary");
                st.Data.objects.Remove(ob);
                Changed("object", ob._id);
                return new CommIdResult { _id = ob._id };
            });
        }
    }
}
