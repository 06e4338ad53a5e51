// Stands in for the Velletra server's REST API for content objects: upload, import request,
// thumbnail and LOD work, membership and deletion.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using static Velletra.Server.ServerState;

namespace Velletra.Server
{
    public static partial class RestEndpoints
    {
        private static readonly Dictionary<string, ObjectCategoryEnum> categoryByExtension = new Dictionary<string, ObjectCategoryEnum>
        {
            { ".holo", ObjectCategoryEnum.Holo }, { ".png", ObjectCategoryEnum.Image2d_2 }, { ".jpg", ObjectCategoryEnum.Image2d_2 },
            { ".jpeg", ObjectCategoryEnum.Image2d_2 }, { ".mp4", ObjectCategoryEnum.Video }, { ".pdf", ObjectCategoryEnum.Pdf },
            { ".js", ObjectCategoryEnum.Script }, { ".hdr", ObjectCategoryEnum.Lighting_4 },
        };

        private static string ContentTypeOf(string file)
        {
            switch (Path.GetExtension(file ?? "").ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".pdf": return "application/pdf";
                case ".mp4": return "video/mp4";
                default: return "application/octet-stream";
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
                    st.Data.files.Remove(asset.url.Split('/')[3]);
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
                // An image or a .holo is its own full-quality rendition (what clients load to show it).
                var full = new ObjectAssetIdentifier(ObjectAssetCategoryEnum.BaseQuality).ToKey();
                if (asset.contentType.StartsWith("image/") || Path.GetExtension(asset.filename).ToLowerInvariant() == ".holo")
                    ob.assets[full] = new ObjectAssetDataInfo { assetCategory = ObjectAssetCategoryEnum.BaseQuality, key = full, url = asset.url, filename = asset.filename, length = asset.length, md5Hash = asset.md5Hash, contentType = asset.contentType };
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
                // A file already in the product's own format is its canonical form; others wait
                // for the importer, which the stand-in does not run.
                if (Path.GetExtension(original.filename).ToLowerInvariant() == ".holo")
                {
                    ob.assets[ObjectAssetIdentifier.SimpleCanonical.ToKey()] = new ObjectAssetDataInfo
                    {
                        assetCategory = ObjectAssetCategoryEnum.Canonical, key = ObjectAssetIdentifier.SimpleCanonical.ToKey(), url = original.url,
                        filename = original.filename, length = original.length, md5Hash = original.md5Hash, contentType = original.contentType,
                    };
                    ob.importSource.progress = 1;
                    ob.importSource.lastProgressMessage = "Imported";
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
            Map(app, s, "GET", "/api/objects/{id}", (ctx, st, b) => ObjectOf(ctx, st, Caller(ctx, st)));
        }
    }
}
