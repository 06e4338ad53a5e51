/*
 * Follows a cloud import until the object leaves the Downloading category, relaying the import
 * source's progress value and message to the caller's feedback while it waits. When the local user
 * placed the object and hologram metadata exists, it resizes the given ProgressObjectManager to
 * scaled bounds and posts a transform operation with the computed scale and vertical offset. The
 * passed ProgressObjectManager is shut down in every outcome; exceptions are not caught here and
 * reach the caller. Activate, Deactivate and Shutdown do nothing.
 */
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Objects;
using Velletra.Holo;
using System.Threading.Tasks;
using UnityEngine;

namespace Assets.Scripts.ObjectsSystem
{
	public class RemoteImportProgressObjectManager : AObjectTypeManager
	{
		public RemoteImportProgressObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer)
				: base(oid, opid, ultraParent, propertyContainer)
		{
			// Empty
		}

		public async Task Setup(ContentTypeId tid, INotifyDataObject ndo, IProcessFeedback pf, ProgressObjectManager pom, bool isPlacedByLocalUser)
		{
			status.Value = ObjectLoadStatusEnum.Loading;
				
			try
			{
				// Progress falls back to 0 when the import source gives none.
				var isprog = ndo.ImportSource.SubSettingReadonly(isource => isource.Progress, 0.0f);
				var ismsg = ndo.ImportSource.SubSettingReadonly(isource => isource.LastProgressMessage);

				// Both bindings report the current pair of value and message, whichever of them
				// changes, and the using blocks dispose them once the wait ends, so relaying stops
				// there.
				using (var prog = isprog.Bind(p =>
				{
					pf.Progress.UpdateCurrentStep(isprog.Value, ismsg.Value);
				}))
				using (var msgHook = ismsg.Bind(msg =>
				{
					pf.Progress.UpdateCurrentStep(isprog.Value, ismsg.Value);
				}))
				{
					// Suspends until the category becomes anything other than Downloading.
					await ndo.Category.AwaitPredicate(oci => oci != ObjectCategoryEnum.Downloading);

					if (isPlacedByLocalUser && ndo.HoloMetadata.Value != null)
					{
						var axisMin = 0.0f;
						var axisMax = 1.0f;

						// The first out parameter receives axisMax and the second axisMin, and
						// both overwrite the 0 and 1 above.
						SplatObjectMode.CalculateConstraints(ndo.HoloMetadata.Value, out axisMax, out axisMin);

						// Example: bounds min (-1,0,-1) and max (1,2,1) with axisMax 0.5 and
						// axisMin 0.3 give min (-0.5,0.3,-0.5) and max (0.5,1.3,0.5), scaled and
						// then raised on Y.
						pom.UpdateBounds(
								new Velletra.Base.Math.AxisAlignedBoundingBox(ndo.HoloMetadata.Value.Bounds.min * axisMax + Velletra.Base.Math.Float3.YAxis * axisMin,
																			 ndo.HoloMetadata.Value.Bounds.max * axisMax + Velletra.Base.Math.Float3.YAxis * axisMin));

						ApplyAutoScaleToNowFinishedCloudImportedObject(ndo);
					}
				}

				// Probably the only good time to do this.. after all the content was actually placed..
				this.ObjectTypeIdentifier.ObjectType.Value = Velletra.EngineConnector.ObjectTypeIdentifier.MenuType.downloading;
			}
			finally
			{
				// The progress display is released even when the wait or the transform step
				// throws.
				pom.Shutdown();
			}
		}

		/// <summary>
		/// Keeps the current rotation and translation, lifts Y by axisMin and replaces scale with a
		/// uniform axisMax. Example: position (2,0,3), axisMin 0.3 and axisMax 0.5 give position
		/// (2,0.3,3) and scale (0.5,0.5,0.5).
		/// </summary>
		protected void ApplyAutoScaleToNowFinishedCloudImportedObject(INotifyDataObject ndo)
		{
			var axisMin = 0.0f;
			var axisMax = 1.0f;

			SplatObjectMode.CalculateConstraints(ndo.HoloMetadata.Value, out axisMax, out axisMin);

			var id = ObjectId.Push("transform");

			var transform = UnityTransformResolver.ResolveIntoUnityMatrix(
				Singletons.SessionController().PropertiesSystem.SearchForTransformProperty(id).Current.Value.Value,
				UnityEngine.Matrix4x4.identity);

			var eularRot = transform.rotation.eulerAngles;
			// Unity's Matrix4x4 indexer is [row, column], so column 3 holds the translation.
			var position = TypeConverters.ToFloat3(new UnityEngine.Vector3(transform[0, 3], transform[1, 3], transform[2, 3])) + new Velletra.Base.Math.Float3(0, axisMin, 0);
			var rotation = TypeConverters.ToFloat3(eularRot);
			var scale = new Velletra.Base.Math.Float3(axisMax, axisMax, axisMax);

			var set = PropertyOperationHelpers.BuildTransformSet(position.ToPb(), rotation.ToPb(), scale.ToPb());
			var op = PropertyOperationHelpers.BuildTransformPropertyOp(ObjectId.Push("transform"), set);

			// The execution mode is set on the operation before it is posted.
			op.ExecMode = Operation.Types.OperationExecutionModeEnum.RequireAssetDonwload;

			Singletons.SessionController().PostOperation(op);
		}

		public override void Activate() {}

		public override void Deactivate() {}

		public override void Shutdown() {}
	}
}
