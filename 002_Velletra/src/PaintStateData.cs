using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Holds the material a user has picked for painting and resolves a picked source into an asset id
/// that a scene object can link to.
/// </summary>
public class PaintStateData
{

    /// <summary>
    /// Either FromLibrary (a content id to import) or FromAsset (an existing asset) is used; a
    /// non-blank FromLibrary takes precedence over FromAsset.
    /// </summary>
    public class MaterialSource
    {
        public PropertyId FromAsset;
        public string FromLibrary;
    }

    public ISetting<MaterialSource> MaterialToPaintWith = new Setting<MaterialSource>(null);
    public ISetting<bool> ApplyAsCopy = new Setting<bool>(false);

    /// <summary>
    /// If a source is a library asset, import and return the asset, otherwise, just return the asset
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    public static PropertyId ResolveContentToAsset(MaterialSource src, bool applyAsCopy, string defaultname = "")
    {
        // A blank or whitespace FromLibrary counts as "not a library source", so FromAsset is
        // returned instead, and null comes back when src itself is null.
        if (src != null && !string.IsNullOrWhiteSpace(src.FromLibrary))
        {
            //Default behavior is to search if the asset already exists (i.e.: was localized from content/legacy).
            //if import as copy is set, then always add a new asset
            if (!applyAsCopy)
            {
                // Reuses the first asset already bound to this content id so repeated picks do not
                // keep creating duplicate assets.
                var existingAssets = Singletons.SessionController().CreateObjectController.SearchForAssetsWithContentId(src.FromLibrary);
                if (existingAssets != null && existingAssets.Count > 0)
                    return existingAssets[0];
            }

            //create a new asset!

            var newId = PropertyDefs.AssetsContainer.Push(Singletons.SessionController().GetConn().CreateNewUniqueObjectId());

            //get the content id info so it can be used to build both the asset create and the asset rename
            var info = Singletons.NotifyController().Notify.ObjectsSystem.GetNdoIfExists(src.FromLibrary);
            var assetCreateOp = new OpCreateObjectLive(null, newId, Singletons.NotifyController().Notify.LocalUserId.Value, new ContentTypeAsset(src.FromLibrary));
            // When the content info is not known locally, the asset is named with defaultname
            // instead.
            var nameRenameOp = PropertyOperationHelpers.BuildStringPropertyOp(newId.Push("name"), new StringPropertyValue() { Constant = info?.Name.Value ?? defaultname }, WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);

            var op1 = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(assetCreateOp, null);
            var op2 = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(nameRenameOp, null);
            // The create op is posted before the rename so the name property lands on an object
            // that already exists.
            op1.PostAndComplete();
            op2.PostAndComplete();

            //return new asset
            return newId;
        }

        return src?.FromAsset;
    }

    /// <summary>
    /// Seconds of Unity Time.time; with the 500 ms poll this allows roughly 240 checks before
    /// giving up.
    /// </summary>
    const float maxWaitTime = 120;//2 min timeout
    public static async Task<PropertyId> ResolveContentToPrimaryMaterialAsset(MaterialSource src, bool applyAsCopy)
    {
        return await WaitForMaterialToLoad(ResolveContentToAsset(src,applyAsCopy));
    }

    private static async Task<PropertyId> WaitForMaterialToLoad(PropertyId holoPropId)
    {
        PropertyId res = null;
        if (holoPropId is null)
            return res;
        float startTime = Time.time;
        // Returns null when the material never appears within the window; Time.time does not
        // advance while the game is paused, so the wait stretches too.
        while (res is null && Time.time < (startTime + maxWaitTime))
        {
            var mat = GetHoloMaterial(holoPropId);
            if (mat is not null)
                res = mat.AbsoluteId;
            else
                await Task.Delay(500);
        }
        return res;
    }

    private static PropertySetManager GetHoloMaterial(PropertyId holoPropId)
    {
        // Matches by id prefix, so a material context living under the asset's own id (for example
        // a child of it) is found, not only the asset itself.
        return Singletons.SessionController()
                         .RoomSystem
                         .AssetContexts
                         .FirstOrDefault(psm => psm.Value.ContainerContexts.Any(ctxt => ctxt is IAssetPropertyContext<Material>) && psm.Value.AbsoluteId.ToString().StartsWith(holoPropId.ToString()))
                         .Value;
    }
}
