/*
 * Loads a material asset into the live scene. Setup marks the status Loading and publishes the
 * object type, metadata and usage properties. It then requests the model from the model loader,
 * instantiates an inactive copy, converts it to a live object and runs the shared post-creation
 * initialization. Only after that succeeds does it adopt the new loader handle, set Complete and
 * define the type, asset type and name properties. Any exception sets Destroyed, releases handles
 * and is rethrown.
 */
using System;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Base;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop;
using UnityEngine;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector.LiveUnityManagement;
using Velletra.Comm.Comm.RestApi;

namespace Assets.Scripts.ObjectsSystem
{
	public class MaterialAssetObjectManager : AObjectTypeManager, IDisposedElement
	{
		public event Action Disposed;

		/// <summary>
		/// Set by Setup and read later for metadata, usage and display name.
		/// </summary>
		public INotifyDataObject ndo;
		/// <summary>
		/// Loader handle behind the current content; released when replaced, on failure, or in
		/// Shutdown.
		/// </summary>
		private IProcessTaskHandle<GameObject> modelSourceHandle;

		public MaterialAssetObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager objectPropertiesContainer)
			: base(oid, opid, ultraParent, objectPropertiesContainer)
		{
		}

		public async Task Setup(INotifyDataObject ndo, IProcessFeedback pf)
		{
			status.Value = ObjectLoadStatusEnum.Loading;
			this.ndo = ndo;

			var contentGenerator = new StringGeneratorConst("material");
			// A constant "material" generator feeds objecttype at the content-assigned priority.
			ObjectPropertiesContainer.GetStringProperty("objecttype").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, contentGenerator);

			/// Typed props meta

			ModelRequest request = new(ndo.Id, ObjectAssetIdentifier.SimpleCanonical);

			// Defined only when the two metadata counts sum above zero; e.g. 0 holo entries plus 2
			// object entries defines it, while both null counts as 0 and skips it.
			if ((ndo.HoloMetadata.Value?.Metadata?.Count ?? 0) + (ndo.Metadata?.Count ?? 0) > 0)
				ObjectPropertiesContainer.DefineJsonProperty("metadata", JsonObjectHelpers.MetadatasToJsonObject(ndo.HoloMetadata.Value?.Metadata, ndo.Metadata), PropertyDefs.Objects_Metadata_Meta);

			// Dynamic: follows ndo.Usage, lower-cased from its string form, and is disposed
			// together with this manager.
			ObjectPropertiesContainer.DefineStringPropertyDynamic("usage", ndo.Usage.Translating(u => u.ToString().ToLowerInvariant()), PropertyDefs.Assets_SourceUsage_Meta).DisposeOnDestroy(this);

			IProcessTaskHandle<GameObject> newModelHandle = null;
			try
			{
				GameObject holoModelLoaded;
				// Loading fills progress 0 to 0.6 and building fills 0.6 to 0.8.
				using (pf?.Progress?.Push(new ProgressStep("Acquire Content", "Model Loader System Task Load Holo", new Velletra.Base.Math.Span(0, 0.6f))))
				{
					newModelHandle = Singletons.ModelLoaderSystem().Request(request, "HoloObjectManager " + ndo.GetDisplayName().Value);
					holoModelLoaded = await pf.FollowMessagesAndProgressOfAndAwait(newModelHandle, 0.05f);
				}
				pf?.CancelToken.ThrowIfCancellationRequested();
				// A null model returns early: status stays Loading and the type, asset type and
				// name properties below are not defined.
				if (holoModelLoaded == null) return;

				/// Holo Model creation code
				using (pf?.Progress?.Push(new ProgressStep("Initialize Holo", "Build Holo Instance from Loaded Model", new Velletra.Base.Math.Span(0.6f, 0.8f))))
				{
					var holoMan = holoModelLoaded.GetComponentInChildren<HoloComponentAccessor>(true);

					if (holoMan.propManagers.Count > 0)
						Debug.Log("Src has prop managers!");

					// The copy is what gets built and initialized, so the loader's model itself is
					// not reparented or modified here.
					var importTransform = UnityEngine.Object.Instantiate(holoModelLoaded);
					importTransform.SetActive(false); // Hold off on active until after inits (ObjectTypeManagerSetup)

					// Converts the import into a live object over the property container; the
					// callback evaluates content policy for each permission id and action.
					var tmp = new HoloToLiveUnityObject(
						holoMan.TmpHoloRoot,
						importTransform,
						ObjectPropertiesContainer,
						ThumbnailRenderer.Instance,
						(pId, action) => RoleAndPermissionHelpers.EvaluateContentPolicy(action, pId));
				
					// Registered so CommonShutdown disposes the converter.
					Reg(tmp);

					tmp.LoadToLiveOb();

					await DoPostCreationInitialization(importTransform, pf);
				}
				pf?.CancelToken.ThrowIfCancellationRequested();

				// The previous handle is released only after the new content is built, then the
				// new one is kept.
				modelSourceHandle?.Release();
				modelSourceHandle = newModelHandle;
				pf?.CancelToken.ThrowIfCancellationRequested();

				status.Value = ObjectLoadStatusEnum.Complete;
			}
			catch (Exception)
			{
				// Cancellation thrown above lands here too: both handles are released, the kept
				// one cleared, and throw preserves the original stack.
				status.Value = ObjectLoadStatusEnum.Destroyed;

				newModelHandle?.Release();
				modelSourceHandle?.Release();
				modelSourceHandle = null;

				throw;
			}

			// Reached only on success, so these properties exist only on fully loaded objects.
			ObjectPropertiesContainer.DefineStringProperty("type", "asset", PropertyDefs.PropertyContext_Type_Meta).DisposeOnDestroy(this);
			ObjectPropertiesContainer.DefineStringProperty("assettype", "material", PropertyDefs.PropertyContext_AssetType_Meta).DisposeOnDestroy(this);

			var nameGen = new StringGeneratorConst(ndo.GetDisplayNameValue());
			// One below the content-assigned priority used for the other assignments.
			ObjectPropertiesContainer.GetStringProperty("name").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority - 1, nameGen);
		}

		/// <summary>
		/// After the shared setup, each holo id component is tracked under the object id pushed
		/// with its id, then the accessor's lookups are rebuilt.
		/// </summary>
		protected async Task DoPostCreationInitialization(GameObject importTransform, IProcessFeedback pf)
		{
			await DoPostCreationCommonInitialization(importTransform, pf);

			/// Route all of the holo ids to the session id
			var holoMan = importTransform.GetComponentInChildren<HoloComponentAccessor>(true);
			if (holoMan != null)
			{
				foreach (var id in holoMan.GetComponent<HoloComponentAccessor>().IdComponents.Components)
				{
					Singletons.SessionObjectTracker()
						.TrackObject(ObjectId.Push(id.Id), id.Object);
				}

				holoMan.GetComponent<HoloComponentAccessor>().IdComponents.RebakeDictionaries();
			}
		}

		/// <summary>
		/// Material content needs no activation or deactivation work.
		/// </summary>
		public override void Activate()
		{
		}

		public override void Deactivate()
		{
		}

		/// <summary>
		/// Disposes the registered items, raises Disposed and releases the model source handle;
		/// other content teardown happens in whoever listens to it.
		/// </summary>
		public override void Shutdown()
		{
			CommonShutdown(null);

			// Status is set before Disposed is raised, so listeners see Destroyed; the loader
			// handle is released last.
			status.Value = ObjectLoadStatusEnum.Destroyed;

			Disposed?.Invoke();

			modelSourceHandle?.Release();
			modelSourceHandle = null;
		}
	}
}
