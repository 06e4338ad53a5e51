/*
 * Loads and presents one holo content object and lets its level of detail be changed while it is
 * live. Setup stores the content and data object and defines the objecttype, metadata and
 * lodstatus properties. SwitchToAndLoad requests a model for a given asset category from the model
 * loader. The first successful load instantiates that model under a new ImportTransform and
 * holoRoot hierarchy, adds interaction components to every node, and runs post-creation
 * registration. Later loads keep that hierarchy and only swap textures, cubemaps, videos and
 * meshes in place. Activate and Deactivate register with the LOD controller and show or hide the
 * hierarchy; BuildInstancesFromModelSource checks isActive, so a build that ends while inactive
 * stays hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Velletra.EngineConnector.ObjectTypeIdentifier;
using Holo.Avatar;
using UnityEngine;
using Velletra.Base.ProcessSys;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.StringProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using Velletra.EngineConnector.LiveUnityManagement;
using Velletra.EngineConnector.UnityServices;
using Velletra.Base.Core;
using static Velletra.EngineConnector.Helpers;
using Velletra.EngineConnector.Objects;
using Velletra.EngineConnector.PropRenderers;
using Velletra.Comm.Prop.JournalInterop;
using Assets.ObjectControllers.HierarchyLookObjects;
using Velletra.PropertyImplementations;
using Velletra.Comm.Prop.Gen;
using PropertyId = Velletra.Comm.Prop.PropertyId;
using Video = UnityEngine.Video;
using Assets.Avatar.Scripts;
using Helpers = Velletra.EngineConnector.Helpers;
using ObjectMemberAccess = Velletra.Comm.Comm.LiveTypes.ObjectMemberAccess;

namespace Assets.Scripts.ObjectsSystem
{
    /// <summary>
    /// Implements the LOD-capable manager contract: QueryLoDCapabilities and QueryLoDDecisionInfo
    /// describe the object, and SwitchToAndLoad applies a chosen capability. All three need Setup
    /// to have assigned ndo and the cached properties.
    /// </summary>
    public class HoloObjectManager : AObjectTypeManager, ILoDCapableObjectTypeManager
    {
        private ContentTypeId cid;
        private INotifyDataObject ndo;
        /// <summary>
        /// liveModelHandle is the loader handle for the model currently shown. SwitchToAndLoad
        /// replaces it only after the new model is swapped in or built, and Shutdown releases it.
        /// </summary>
        private IProcessTaskHandle<GameObject> liveModelHandle, modelSourceHandle;
        private GameObject oldHoloRoot, oldImportTransform;
        /// <summary>
        /// Created per build in BuildInstancesFromModelSource and disposed in Shutdown.
        /// </summary>
        private HoloToLiveUnityObject liveOb;
        /// <summary>
        /// Set by Setup and cleared after the first SwitchToAndLoad attempt. While it is non-null,
        /// QueryLoDDecisionInfo estimates bounds from metadata instead of reading live bounds.
        /// </summary>
        private ProgressObjectManager initializationProgress;

        public ContentTypeId ContentType { get; private set; }
        public GameObject ImportTransform { get; private set; }
        public GameObject HoloRoot { get; private set; }

        /// <summary>
        /// Backs the dynamic lodstatus property defined in Setup, so assigning Value here is what
        /// observers of that property see.
        /// </summary>
        private Setting<double> lodStatusPropertyValue = new Setting<double>(-1);

        private IPropertyValue<double> importanceProp;
        private IPropertyValue<bool> visibleProp;
        /// <summary>
        /// Latches to true the first time the vis property is true and never resets. It is reported
        /// to the LOD decision as everBeenVisible.
        /// </summary>
        private bool everBeenVisible = false;
        /// <summary>
        /// Guards Activate and Deactivate against repeated calls. BuildInstancesFromModelSource
        /// reads it to decide whether to show the finished hierarchy.
        /// </summary>
        private bool isActive;

        public HoloObjectManager(
            PropertyId oid, 
            OperationIdLive opid, 
            GameObject ultraParent,
            PropertySetManager propertyContainer) 
            : base(oid, opid, ultraParent, propertyContainer)
        {
        }
        
        /// <summary>
        /// Must run before any LoD query or switch. It caches the importance and vis properties and
        /// defines the content-dependent properties once per distinct content id.
        /// </summary>
        public async Task Setup(
            ContentTypeId c, 
            INotifyDataObject n, 
            IProcessFeedback pf,
            ProgressObjectManager initializationProgress)
        {
            LogForMobileDebugging("HoloObjectManager Setup call starts: " + (ndo == null ? "_N_" : ndo.Name.Value));        
            this.cid = c;
            this.ndo = n;
            this.initializationProgress = initializationProgress;
            // Cached so QueryLoDDecisionInfo can read current values without a lookup on each
            // query.
            importanceProp = this.ObjectPropertiesContainer.GetScalarProperty("importance");
            visibleProp = ObjectPropertiesContainer.GetBooleanProperty("vis");
            // The callback returns the latched flag, so once the object has been seen visible the
            // callback keeps returning true.
            visibleProp.Current.BindUntilTrue(v => { 
                if(v.Value) everBeenVisible = true; 
                return everBeenVisible; 
            });

            // A repeat Setup for the same content id stops here. By this point cid, ndo, the
            // progress object and the vis binding have already been refreshed; only the property
            // definitions below are skipped.
            if (ContentType != null && c.ContentId == ContentType.ContentId)
                return;

            ContentType = c;

            // Sets objecttype to the constant "holo" at the content-assigned priority, so any
            // source with a higher priority can still override it.
            ObjectPropertiesContainer
                .GetStringProperty("objecttype")
                .UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, new StringGeneratorConst("holo"));
        
            // Metadata is defined only when the two metadata lists together hold at least one
            // entry, and a null list counts as zero. For example, no holo metadata plus two object
            // entries gives 0 + 2 = 2, so the property is created.
            if ((ndo.HoloMetadata.Value?.Metadata?.Count ?? 0) +
                (ndo.Metadata?.Count ?? 0) > 0)
            {
                ObjectPropertiesContainer.DefineJsonProperty(
                    "metadata",
                    JsonObjectHelpers.MetadatasToJsonObject(ndo.HoloMetadata.Value?.Metadata, ndo.Metadata),
                    PropertyDefs.Objects_Metadata_Meta);
        }
            
            ObjectPropertiesContainer.DefineScalarPropertyDynamic("lodstatus", lodStatusPropertyValue, PropertyDefs.Objects_LodStatus_Meta);

            LogForMobileDebugging("HoloObjectManager Setup call Ends: " + (ndo == null ? "_N_" : ndo.Name.Value));
        }

        /// <summary>
        /// Delegates to the data object's capability mapping, keyed by asset identifier.
        /// </summary>
        public Dictionary<ObjectAssetIdentifier, LoDCapability> QueryLoDCapabilities()
        {
            return ndo.ToLoDCapabilities(100000);
        }

        /// <summary>
        /// Packs importance as bias, visibility history and a bounding sphere for the LOD decision.
        /// Missing property values fall back to 0 and false.
        /// </summary>
        public LoDDecisionMakingInfo QueryLoDDecisionInfo()
        {
            var info = new LoDDecisionMakingInfo();
            info.lodBias = (float)(importanceProp.Current.Value?.Value ?? 0);
            info.everBeenVisible = everBeenVisible;
            info.visible = visibleProp.Current.Value?.Value ?? false;

            // After the first load attempt the live bounds come from an
            // ObjectBoundingBoxDataUpdater found on or above UltraParent. The radius is at least
            // 0.5: extents of (0.1, 0.1, 0.1) have a magnitude of about 0.17, so the radius
            // becomes 0.5.
            if(initializationProgress == default)
            {
                var bounds = UltraParent.GetComponentInParent<ObjectBoundingBoxDataUpdater>();
                info.currentBounds = new BoundingSphere(bounds.LiveWorldBounds.center, MathF.Max(0.5f, bounds.LiveWorldBounds.extents.magnitude));
            }
            else
            {
                // Before the first load, the bounds come from holo metadata. If there is none, a
                // box built from the origin with half-size 0.5 on each axis is used.
                var bnds = ndo.HoloMetadata.Value?.Bounds ?? AxisAlignedBoundingBox.FromCenterAndRadius(Float3.Origin, Float3.Ones * 0.5f);
                // define some default bounds, in case we get invalid bounds back from metadata
                if (bnds.IsInverted())
                    bnds = new AxisAlignedBoundingBox(new Float3(-0.25f, 0f, -0.25f), new Float3(0.25f, 0.5f, 0.25f));
                //sure, let's just assume the origin of the... model? is located at the center of it's "root" object
                info.currentBounds = new BoundingSphere(UltraParent.transform.TransformPoint(bnds.GetCenter().ToVec3()), 
                    UltraParent.transform.TransformVector((bnds.max - bnds.min).ToVec3()).magnitude * 0.5f);
            }
            return info;
        }

        /// <summary>
        /// This will attempt to blow away the existing LiveModel and asset info and replace it with the new lod info
        /// </summary>
        public async Task<bool> SwitchToAndLoad(LoDCapability cap, IProcessFeedback pf)
        {
            // Returns true only when the new model was substituted or built. A null model, a
            // cancellation, an exception or a destroyed ImportTransform gives false. The finally
            // block runs on every path.
            LogForMobileDebugging("HoloObjectManager SwitchToAndLoad call 1: " + (ndo == null ? "_N_" : ndo.Name.Value));
            IProcessTaskHandle<GameObject> newModelHandle = null;
            GameObject modelSource = null;
            bool switched = false;
            try
            {
                LogForMobileDebugging("HoloObjectManager SwitchToAndLoad call 2: " + (ndo == null ? "_N_" : ndo.Name.Value));
                // Keeps the previously live handle so it can be released only after the new assets
                // are in place. Until then the shown model keeps referencing the old loaded
                // assets.
                var modelSnapbackPersister = liveModelHandle;

                // Loading is set here, and the finally block always sets Complete, whether the
                // switch succeeded or failed.
                status.Value = ObjectLoadStatusEnum.Loading;
                // Progress is only wired up when feedback is given. After the first attempt
                // initializationProgress is null, so this does nothing on later switches.
                if (pf != null) initializationProgress?.Setup(pf.Progress);
                using (pf?.Progress?.Push(new ProgressStep("Acquire Content", "Model Loader System Task Load Holo", new Span(0f, 0.4f))))
                {
#pragma warning disable CS0618 // Type or member is obsolete
                    // The request is keyed by content id and asset category. The label combines
                    // the display name and the category for diagnostics.
                    newModelHandle = Singletons.ModelLoaderSystem().Request(new ModelRequest(ContentType.ContentId, cap.AssetCategory), $"HoloObjectManager {ndo.GetDisplayName().Value}_{cap.AssetCategory}", new Setting<int>(0));
#pragma warning restore CS0618 // Type or member is obsolete
                    // With feedback present, the loader's messages and progress are forwarded
                    // while awaiting; otherwise the task is awaited directly.
                    modelSource = pf is null ? await newModelHandle.Task : await pf.FollowMessagesAndProgressOfAndAwait(newModelHandle, 0.05f);
                }
                LogForMobileDebugging("HoloObjectManager SwitchToAndLoad call 3: " + (ndo == null ? "_N_" : ndo.Name.Value));
                // A load that produces no object ends here with false. The finally block still
                // marks the status Complete but leaves lodstatus unchanged.
                if (modelSource == null)
                {
                    pf?.Messages?.Info($"Content for {ObjectId}, content {ndo.Id}, selection {cap.AssetCategory}, produced no object.");
                    return false;
                }

                LogForMobileDebugging("HoloObjectManager SwitchToAndLoad call Before CheckingIfCancellation Requested: " + (ndo == null ? "_N_" : ndo.Name.Value));
                // Checked before the scene is touched. Throwing here goes to the cancellation
                // handler, which releases only the new handle.
                pf?.CancelToken.ThrowIfCancellationRequested();
                var existingImportTransform = ImportTransform;
                LogForMobileDebugging("HoloObjectManager SwitchToAndLoad call After CheckingIfCancellation Requested: " + (ndo == null ? "_N_" : ndo.Name.Value));

                // An existing hierarchy means this is an LOD change. Assets are swapped into the
                // current instances, so bindings, added components and transforms survive.
                if (existingImportTransform != null)
                {
                    LogForMobileDebugging("HoloObjectManager SwitchToAndLoad call 4: " + (ndo == null ? "_N_" : ndo.Name.Value));
                    //we need to swap out assets in existing ImportTransform
                    DebugOutput.Info($"Switching Holo LODs; substituting assets for '{ndo.Name}'.");
                    using (pf?.Progress?.Push(new ProgressStep("Substitute Holo Assets", $"Swapping Holo Assets to lod level {cap.AssetCategory}", new Span(0.4f, 1f))))
                    {
                        await SubstituteAssetsFromModelSource(modelSource, ndo, pf);
                    }

                    // The old handle is released only after substitution, so old assets stay
                    // loaded until nothing shown points at them.
                    modelSnapbackPersister?.Release();
                    modelSnapbackPersister = null;

                    liveModelHandle = newModelHandle;
                }
                else
                {
                    LogForMobileDebugging("HoloObjectManager SwitchToAndLoad call 5: " + (ndo == null ? "_N_" : ndo.Name.Value));
                    // First build: instantiates the model, then registers it in a later step.
                    using (pf?.Progress?.Push(new ProgressStep("Initialize Holo", "Build Holo Instance from Loaded Model", new Span(0.4f, 0.7f))))
                    {
                        LogForMobileDebugging("HoloObjectManager SwitchToAndLoad call 6: " + (ndo == null ? "_N_" : ndo.Name.Value));
                        if (existingImportTransform != null)
                        {
                            //we need to shut it down
                            liveOb?.Dispose();
                            liveOb = null;
                            CommonShutdownObject(existingImportTransform);
                        }
                        try
                        {
                            LogForMobileDebugging("HoloObjectManager SwitchToAndLoad BuildInstancesFromModelSource Started: " + (ndo == null ? "_N_" : ndo.Name.Value));
                            await BuildInstancesFromModelSource(modelSource, ndo, pf);
                            LogForMobileDebugging("HoloObjectManager SwitchToAndLoad BuildInstancesFromModelSource Finished: " + (ndo == null ? "_N_" : ndo.Name.Value));
                        }
                        finally
                        {
                            if (existingImportTransform != null)
                                GameObject.Destroy(existingImportTransform);
                        }
                    }

                    // The previous handle, if any, is released once the new hierarchy has been
                    // built.
                    modelSnapbackPersister?.Release();
                    modelSnapbackPersister = null;

                    liveModelHandle = newModelHandle;

                    //We did create it successfully.
                    if (HelperFunctions.NullOrDestroyed(ImportTransform))
                        return false;

                    // A cancellation here returns false, but liveModelHandle already equals
                    // newModelHandle, so the catch keeps the handle of the hierarchy that was just
                    // built.
                    pf?.CancelToken.ThrowIfCancellationRequested();

                    // Post-creation registration runs only on the build path. The substitution
                    // path reuses nodes that are already registered.
                    using (pf?.Progress?.Push(new ProgressStep("Final Setup", "Journal Visualizers, HoloPostLoad, other registrations", new Span(0.7f, 1f))))
                    {
                        await DoPostCreationInitialization(pf); //don't call this for prop-switch case
                    }
                }

                // Marks success so that the finally block publishes the new lodstatus.
                switched = true;
            }
            catch (OperationCanceledException)
            {
                // On cancellation only the newly requested handle is released, unless it already
                // became the live one; the model currently shown keeps its handle.
                if (newModelHandle != liveModelHandle)
                    newModelHandle?.Release();
                return false;
            }
            catch(Exception e)
            {
                // On other failures only the new handle is released, unless it is already the live
                // one; the previously held model stays referenced by liveModelHandle.
                if (newModelHandle != liveModelHandle)
                    newModelHandle?.Release();
                pf?.Messages?.Error($"Failure while acquiring holo {ndo.Id}:{cap.AssetCategory} for HoloObjectManager: {e.Message}", e);
                return false;
            }
            finally
            {
                // Focus colliders are rebuilt after every attempt, because the geometry may have
                // changed even on a partial failure. This is skipped once UltraParent is gone.
                if (!HelperFunctions.NullOrDestroyed(UltraParent))
                {
                    var objCol = UltraParent.GetComponentInParent<ObjectFocusColliderBuilder>();
                    if (objCol != null)
                        objCol.RecalculateFocusColliders();
                }
                // The progress object is shut down after the first attempt whatever its outcome.
                // From then on QueryLoDDecisionInfo uses live bounds.
                initializationProgress?.Shutdown();
                initializationProgress = null;
                // lodstatus starts at -1 until the first switch succeeds, which lets observers
                // tell "never loaded" from any real level.
                if (switched)
                    lodStatusPropertyValue.Value = (double)cap.LodPropertyValue;
                status.Value = ObjectLoadStatusEnum.Complete;
            }

            return true;
        }

        /// <summary>
        /// Walks the current holo's property managers and, for each texture, cubemap, video or
        /// geometry binding, looks up the asset with the same tag in the newly loaded source and
        /// swaps it into the existing renderer implementation.
        /// </summary>
        private async Task SubstituteAssetsFromModelSource(
            GameObject newModelSrc, 
            INotifyDataObject ndo, 
            IProcessFeedback pf)
        {
            // Assets are taken straight from the loaded source without instantiating it, which is
            // why the source handle must stay held as liveModelHandle.
            HoloComponentAccessor sourceHolo = newModelSrc.GetComponentInChildren<HoloComponentAccessor>();

            var currentHolo = HoloRoot.GetComponentInChildren<HoloComponentAccessor>();
            // Only these four binding kinds carry swappable assets. All other bindings keep their
            // current state.
            var toUpdate = currentHolo.propManagers.Where(p => 
                            p.B is TexturePropertyBindings ||
                            p.B is CubeTexturePropertyBindings ||
                            p.B is VideoTexturePropertyBindings ||
                            p.B is GeometryPropertyBindings).ToList();
            //go through and swap out the mesh renderer, texture, cubemap, video texture, and geometry renderers
            foreach (var id in toUpdate)
            {
                var tag = id.A;
                // Tags missing from the new source are skipped, so those nodes keep their old
                // asset.
                var link = sourceHolo.IdComponents.GetFirstByKey(tag);
                if (link == default)
                    continue;

                // Each branch needs the binding kind, its renderer implementation and the asset
                // type to match. For example, a texture tag that resolves to a Mesh satisfies no
                // branch and nothing is swapped.
                if (id.B is TexturePropertyBindings texr 
                    && texr.Renderer is UnityTextureImplementation uti
                    && link is Texture t)
                {
                    uti.SwapTexture(t);
                    continue;
                }

                if (id.B is CubeTexturePropertyBindings ctpr 
                    && ctpr.Renderer is UnityCubeTextureImplementation utci 
                    && link is Cubemap c)
                {
                    utci.SwapTexture(c);
                    continue;
                }

                if (id.B is VideoTexturePropertyBindings vtpr 
                    && vtpr.Renderer is UnityVideoTextureImplementation uvti 
                    && link is Video.VideoPlayer v)
                {
                    uvti.SwapVideo(v);
                    continue;
                }

                if (id.B is GeometryPropertyBindings gpb 
                    && gpb.Renderer is UnityGeometryImplementation ugi
                    && link is Mesh m)
                {
                    ugi.SwapMesh(m);
                    continue;
                }
            }
        }

        /// <summary>
        /// Shows the hierarchy if it is already built; otherwise the build shows it when it
        /// finishes. The object is registered with the LOD controller under ObjectId with its name.
        /// </summary>
        public override void Activate()
        {
            if (isActive)
                return;

            isActive = true;
            if (ImportTransform != null)
            {
                ImportTransform.SetActive(true);
            }

            Singletons.LODController().Register(ObjectId, this, ndo.Name.Value);
            // On phones and unknown devices this only produces debug output.
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
            {
                LogForMobileDebugging("Process Task Activating from here: " + (ndo == null ? "_N_" : ndo.Name.Value));
            }
        }

        /// <summary>
        /// Unregisters from the LOD controller first, then hides the hierarchy. A second call
        /// returns at once.
        /// </summary>
        public override void Deactivate()
        {
            if (!isActive)
                return;

            isActive = false;
            Singletons.LODController().Unregister(ObjectId);

            if (ImportTransform != null)
            {
                ImportTransform.SetActive(false);
            }
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
            {
                LogForMobileDebugging("Process Task DeActivating from here: " + (ndo == null ? "_N_" : ndo.Name.Value));
            }
        }

        /// <summary>
        /// Instantiates the loaded model, wraps it in a new inactive ImportTransform, adds per-node
        /// interaction components while yielding to keep frames short, and only at the end
        /// publishes ImportTransform and HoloRoot.
        /// </summary>
        protected async Task BuildInstancesFromModelSource(
            GameObject modelSource,
            INotifyDataObject ndo,
            IProcessFeedback pf = null)
        {
            LogForMobileDebugging("Process BuildInstancesFromModelSource Started" + (ndo == null ? "_N_" : ndo.Name.Value));
            // Start of the current time slice for the node loop below.
            long lastTick = DateTimeCache.MsSinceStart;
            // Includes inactive objects. Its TmpHoloRoot is passed to the live object built below.
            HoloComponentAccessor h = modelSource.GetComponentInChildren<HoloComponentAccessor>(true);
            var holoRoot = GameObject.Instantiate(modelSource);

            // Materials in game objects are actually pointers, and pointers don't persist after an instantiate; they literally just go back to the default null pointer
            // This means if you instantiate two scenes that use the same material, they will have updates for one material
            // but not the the same instance of that object in the other scene. This obviously makes no sense to us, so we'll just replicate
            // all materials that are in the new game object BEFORE we do holotagmanager copying, or anything else
            ReInstantiateObjectMaterials(holoRoot);

            //This loads the newly loaded model into our engine, i.e. GPU instances, mesh renderers, etc.
            liveOb = new(h.TmpHoloRoot, holoRoot, ObjectPropertiesContainer, ThumbnailRenderer.Instance, (pId, action) =>
            {
                // The callback receives (pId, action) and forwards them to the content policy
                // check in the order (action, pId).
                return RoleAndPermissionHelpers.EvaluateContentPolicy(action, pId);
            });
            liveOb.LoadToLiveOb();

            // Created inactive, so the added components and children do not run until the build
            // has finished.
            GameObject importTransform = new("ImportTransform");
            importTransform.SetActive(false);
            importTransform.AddComponent<ObjectBoundingBoxDataUpdater>();
            importTransform.AddComponent<ImportTransformIdentifier>();
            importTransform.AddComponent<ImportTransformProperties>();
            importTransform.AddComponent<ObjectCenterPointTracker>();
            importTransform.AddComponent<PropertiesAccessor>();
            importTransform.AddComponent<GrabbableObject>();
            importTransform.AddComponent<CommonObjectProperties>().isImportTransform = true;


            // we want to keep existing property bindings around
            HoloComponentAccessor hComponents = null;
            // Component data is copied from the hierarchy currently shown, if one exists, so its
            // bindings carry over. On a first build it comes from the loaded source.
            if (HoloRoot != null)
            {
                hComponents = CopyOverHoloComponentData(holoRoot, HoloRoot);
            }
            else
            {
                hComponents = CopyOverHoloComponentData(holoRoot, modelSource); //grab holo component info from scene file - even for unityasset

            }

            holoRoot.name = "holoRoot";
            holoRoot.AddComponent<HoloRootIdentifier>();
            holoRoot.AddComponent<HoloRootProperties>();

            // worldPositionStays is false, so holoRoot keeps its local transform relative to the
            // new parent.
            holoRoot.transform.SetParent(importTransform.transform, false);

            // The cutting controller is added unless the metadata has IgnoreAllCutting set to
            // "true". If the component or its list is missing, the expression is null and the ??
            // yields true, so the controller is added.
            if (!holoRoot.GetComponent<MetaDataComponent>()?.MetaData?.Any(mde =>
                    mde.Key == HoloMetadataHelperFunctions.IgnoreAllCutting && mde.Value == "true") ??
                true)
                importTransform.AddComponent<ObjectCuttingVolumeStateController>();
            

            // Either the metadata flag or at least one component tagged "riggedAvatar" turns on
            // the avatar animation components.
            if (HoloMetadataHelperFunctions.MetadataFlagExists(holoRoot, HoloMetadataHelperFunctions.IsRiggedAvatar) ||
                (hComponents.TaggedComponents.GetByKey("riggedAvatar")?.Count ?? 0) > 0)
            {
                holoRoot.AddComponent<ContentObjectRiggedAvatarAnimationDriver>();
                holoRoot.AddComponent<AvatarAnimationController>();
            }


            // The root is marked rootPart. Its access type and level follow the connected member,
            // falling back to the default entity type and View when there is no member.
            ObjectTypeIdentifier.ObjectType.Value = MenuType.rootPart;
            ObjectTypeIdentifier.AccessAs.BindTo(ndo.ConnectedMember.Translating(cm => cm?.EntityType ?? default));
            ObjectTypeIdentifier.AccessLevel.BindTo(ndo.ConnectedMember.SubSettingReadonly(cm => cm?.Access, ObjectMemberAccess.View));

            holoRoot.SetActive(true);

            // The root itself is removed, so only descendants, including inactive ones, get part
            // components.
            var children = holoRoot.GetComponentsInChildren<Transform>(true).ToList();
            children.Remove(holoRoot.transform);
            LogForMobileDebugging("Process Total Childre count: " + children.Count.ToString() + " : " + (ndo == null ? "_N_" : ndo.Name.Value));
            // reverse so that inner children are initialized first
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var child = children[i].gameObject;
                // Nodes marked as not being nodes get none of the part components.
                if (child.HasComponent<IPropertyBoundComponentObjectIsNotANode>())
                    continue;

                // A GrabbableObject is added only when absent; the other components are added
                // unconditionally.
                if (child.GetComponent<GrabbableObject>() == null)
                    child.AddComponent<GrabbableObject>();
                child.AddComponent<HierarchyHighlightController>();
                child.AddComponent<HierarchyMaterialHighlightVisualizer>();

                child.AddComponent<Velletra.EngineConnector.ObjectTypeIdentifier>();
                // Each child's identifier is bound to the root's, so changes in access type or
                // level reach all parts.
                child.GetComponent<Velletra.EngineConnector.ObjectTypeIdentifier>().ObjectType.Value = MenuType.childPart;
                child.GetComponent<Velletra.EngineConnector.ObjectTypeIdentifier>().AccessAs.BindTo(this.ObjectTypeIdentifier.AccessAs);
                child.GetComponent<Velletra.EngineConnector.ObjectTypeIdentifier>().AccessLevel.BindTo(this.ObjectTypeIdentifier.AccessLevel);

                child.AddComponent<Line3DVisualizer>();
                child.AddComponent<Image3DVisualizer>();
                child.AddComponent<Text3DVisualizer>();
                child.AddComponent<PartDataContainer>();
                // The snapback position and rotation record the local pose at build time.
                child.GetComponent<PartDataContainer>().Get<OriginalPositionData>().LocalSnapbackPos = child.transform.localPosition;
                child.GetComponent<PartDataContainer>().Get<OriginalPositionData>().LocalSnapbackRot = child.transform.localEulerAngles;
                child.AddComponent<PropertiesAccessor>();
                child.AddComponent<CommonObjectProperties>();
                child.AddComponent<HoloPartProperties>();

                // Geometry properties and the layer override are added only to nodes with a
                // MeshFilter or SkinnedMeshRenderer.
                if (child.GetComponent<MeshFilter>() != null ||
                    child.GetComponent<SkinnedMeshRenderer>() != null)
                {
                    child.AddComponent<GeometryObjectProperties>();
                    child.AddComponent<LayerOverride>(); // only needed for geometry. Specifically for the nodeHighlighter and doing the xray mode.
                }

                // When more than 8 ms have passed since the last yield, the loop yields and
                // reports progress as children.Count - i. For example, with 100 children the first
                // node processed (i = 99) reports 1 of 100.
                if (DateTimeCache.MsSinceStart > lastTick + 8)
                {
                    await Task.Delay(1);
                    lastTick = DateTimeCache.MsSinceStart;
                    pf?.Progress?.UpdateCurrentStep(children.Count - i, children.Count, "Processing Nodes...");
                }
            }

            // The whole hierarchy is moved to the session-objects layer before colliders are
            // recalculated from it.
            Helpers.SetLayerRecursive(importTransform, Layers.SessionObjects);
            importTransform.GetComponent<ObjectBoundingBoxDataUpdater>().TriggerColliderRecalculations();
            pf?.Progress?.UpdateCurrentStep(1, "Model Instantiated");

            await Task.Delay(1);

            // double-params-set these, since if the object gets shut down (i.e. due to instance tag change event)
            //    before the process task actually completes, we risk re-leaking the hierarchy (new object never gets cleaned up).
            ImportTransform = importTransform;
            HoloRoot = holoRoot;
            // Activate may have run or been undone during the awaits, so isActive is read only
            // now.
            if (isActive)
            {
                ImportTransform.SetActive(true);
            }

            LogForMobileDebugging("Process BuildInstancesFromModelSource Finished" + (ndo == null ? "_N_" : ndo.Name.Value));
        }
        
        /// <summary>
        /// Gives the instantiated model its own copies of every material held in the holo component
        /// list, then points each renderer slot that used an old material at its copy. Materials
        /// not in that list stay shared. The model must contain a HoloComponentAccessor.
        /// </summary>
        public static void ReInstantiateObjectMaterials(GameObject newlyInstantiatedModel)
        {
            HoloComponentAccessor h = newlyInstantiatedModel.GetComponentInChildren<HoloComponentAccessor>(true);

            Dictionary<Material, Material> oldToNew = new();

            // This is sadly required. When you instantiate a game object, all Materials in that object lose their
            // persistent ID. This will break any receivers live on holocore that contain properties affecting
            // renderers that don't live when instantiating the second instance of that prefab.
            // We fix this by just making a new material for each which is the component material of that game object,
            // and then finding all the renderers (which live outside of lots of game objects, who knows why) which 
            // contain those old materials and replacing them.
            foreach (var hco in h.IdComponents.Components)
            {
                // Both the tagged component and the actual renderer shared material should be the same object, i.e.
                // the "old" material, so only change it here.
                if (hco.Object is Material m)
                {
                    // new Material(m) copies m's shader and properties into a separate instance.
                    oldToNew[m] = new Material(m);
                    hco.Object = oldToNew[m];
                }
            }
            // The entries were edited in place: their lookups follow.
            h.IdComponents.RebakeDictionaries();

            // Update all renderer materials which are connected to this material
            foreach (var renderer in newlyInstantiatedModel.GetComponentsInChildren<Renderer>(true))
            {
                // sharedMaterials returns a copy of the array, so the edited array has to be
                // assigned back.
                var mats = renderer.sharedMaterials;
                for (var i = 0; i < mats.Length; i++)
                {
                    // Empty slots and untracked materials are left as they are.
                    if (mats[i] == null) continue;
                    if (!oldToNew.ContainsKey(mats[i])) continue;

                    mats[i] = oldToNew[mats[i]];
                }

                renderer.sharedMaterials = mats;
            }
        }

        /// <summary>
        /// Pairs GenericHoloComponent instances by their order in each hierarchy, inactive ones
        /// included. Each component under newOb receives a data copy from the one at the same index
        /// under oldOb, so oldOb needs at least as many. It returns newOb's accessor.
        /// </summary>
        public static HoloComponentAccessor CopyOverHoloComponentData(GameObject newOb, GameObject oldOb)
        {
            HoloComponentAccessor hCompAccessor = newOb.GetComponentInChildren<HoloComponentAccessor>();
            GenericHoloComponent[] oldGenHoloData = newOb.GetComponentsInChildren<GenericHoloComponent>(true);
            GenericHoloComponent[] newGenHoloData = oldOb.GetComponentsInChildren<GenericHoloComponent>(true);
            for (int i = 0; i < oldGenHoloData.Length; i++)
            {
                oldGenHoloData[i].SetData(newGenHoloData[i].GetDataCopy());
            }

            return hCompAccessor;
        }

        /// <summary>
        /// Runs the common initialization, then registers every tagged holo component with the
        /// session tracker. ImportTransform is checked before and after the await, because a
        /// shutdown can happen while it is pending.
        /// </summary>
        protected async Task DoPostCreationInitialization(IProcessFeedback pf)
        {
            if (HelperFunctions.NullOrDestroyed(ImportTransform))
                return;

            await DoPostCreationCommonInitialization(ImportTransform, pf);

            if (HelperFunctions.NullOrDestroyed(ImportTransform))
                return;

            // need to attach tracked holocore node object to association tracker
            var holoComponents = ImportTransform.GetComponentInChildren<HoloComponentAccessor>(true);
            if (holoComponents != null)
            {
                // Each node is tracked under ObjectId extended by the node's own id, and the
                // lookups are rebuilt afterwards.
                foreach (var node in holoComponents.GetComponent<HoloComponentAccessor>().IdComponents.Components)
                {
                    Singletons.SessionObjectTracker().TrackObject(ObjectId.Push(node.Id), node.Object);
                }

                holoComponents.GetComponent<HoloComponentAccessor>().IdComponents.RebakeDictionaries();
            }
        }

        /// <summary>
        /// Returns the fixed names "importTransform" and "holoRoot" for the two wrapper objects.
        /// Other nodes get their holo id, looked up by GameObject and then by MeshRenderer, with
        /// the base naming as the last fallback.
        /// </summary>
        protected override string GetIdForChildGameObject(Transform node)
        {
            var holoCacc = HoloRoot.GetComponent<HoloComponentAccessor>();
            var idFromHolo = holoCacc?.IdComponents?.GetFirstByObject(node.gameObject) ?? holoCacc?.IdComponents?.GetFirstByObject(node.GetComponent<MeshRenderer>());

            if (node.GetComponent<ImportTransformIdentifier>() != default)
                return "importTransform";

            if (node.GetComponent<HoloRootIdentifier>() != default)
                return "holoRoot";

            return idFromHolo ?? base.GetIdForChildGameObject(node);
        }

        /// <summary>
        /// Unregisters and disposes the live object, then runs the common shutdown. The hierarchy
        /// is destroyed and the handles released only while ImportTransform still exists.
        /// </summary>
        public override void Shutdown()
        {
            Singletons.LODController().Unregister(ObjectId);
            liveOb?.Dispose();
            liveOb = null;
            CommonShutdown(ImportTransform);

            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
            {
                isActive = false;
                LogForMobileDebugging("Shutdown called for: " + ndo.Name.Value);
            }

            if (HelperFunctions.NullOrDestroyed(ImportTransform))
                return;

            GameObject.Destroy(HoloRoot);
            GameObject.Destroy(ImportTransform);

            modelSourceHandle?.Release();
            liveModelHandle?.Release();
            liveModelHandle = null;
        }
        private void LogForMobileDebugging(string msg)
        {
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
            {
            }
        }

    }

}
