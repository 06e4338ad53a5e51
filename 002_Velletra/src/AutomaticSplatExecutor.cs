/*
 * Creates an asset object in the session, names it, and posts it along with any extra ops the
 * caller supplies. The new id is built under the assets container from a fresh unique object id.
 * All ops are first grouped with OpLive.BatchOps. Each is then wrapped and posted through the
 * room's live-ops system in order: create, name, then the extra ops. The caller gets back the new
 * asset id.
 */
using System.Threading.Tasks;
using Velletra.Base.Collections;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using System.Linq;

public static class AutomaticSplatExecutor
{
	public async static Task<PropertyId> DoSplatAssetObject(string contentId, string name, System.Func<PropertyId, OpLive[]> extraInitialization)
	{
		//Create with type of asset ONLY (no other properties?)
		var assetId = PropertyDefs.AssetsContainer.Push(Singletons.SessionController().GetConn().CreateNewUniqueObjectId());
		var createAssetOp = new OpCreateObjectLive(null, assetId, Singletons.NotifyController().Notify.LocalUserId.Value,
			new ContentTypeAsset(contentId));
		// A null name becomes an empty string, so the name property always gets a constant value.
		var userInitProp = PropertyOperationHelpers.BuildStringPropertyOp(assetId.Push("name"),
			new StringPropertyValue()
			{ Constant = name ?? "" },
			WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);

		// The callback receives the new id so its ops can target this asset; a null callback or a
		// null result gives no extra ops.
		var extraEvaled = extraInitialization?.Invoke(assetId) ?? Enumerable.Empty<OpLive>();
		OpLive.BatchOps(createAssetOp.And(userInitProp).Concat(extraEvaled).ToArray());

		//Should be fine, since regardless of batch, each op is synced using a controller on the server which defines append order....probably...?
		var createLive =
			Singletons.SessionController().RoomSystem.LiveOpsSys.Create<OpCreateObjectLive>(createAssetOp);
		var createNameLive =
			Singletons.SessionController().RoomSystem.LiveOpsSys.Create<OpPropertyUpdateLive>(userInitProp);
		createLive.PostAndComplete();
		createNameLive.PostAndComplete();

		foreach (var op in extraEvaled)
		{
			Singletons.SessionController().RoomSystem.LiveOpsSys.Create<OpLive>(op).PostAndComplete();
		}
		
		return assetId;
	}
}
