/*
 * Manages an image board object whose texture quality is picked by the LOD controller. Setup
 * stores the notify object and content id, reads the "importance" and "vis" properties, builds the
 * board if needed, publishes "objecttype" and "lodstatus", and registers with the LOD controller.
 * The controller then reads QueryLoDCapabilities and QueryLoDDecisionInfo and calls
 * SwitchToAndLoad, which fetches a texture and passes it to the board's texture receiver. At most
 * one texture handle is kept live: a new load replaces and releases the old one, and Shutdown
 * releases it. Setup must run before the other methods, since they read fields it assigns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.StringProp;
using Velletra.EngineConnector;
using UnityEngine;

namespace Assets.Scripts.ObjectsSystem
{
    public class ImageObjectManager : CommonBoardObjectManager, ILoDCapableObjectTypeManager
    {
        private INotifyDataObject ndo;
        private ContentTypeId cid;
        private Velletra.Base.ProcessSys.IProcessTaskHandle<TextureLoader.TextureLoadedEntry> liveTextureHandle;

        private ProgressObjectManager initializationProgress;
        private IPropertyValue<double> importanceProp;
        private IPropertyValue<bool> visibleProp;
        /// <summary>
        /// Set to true once "vis" reports true and never reset, so it records past visibility
        /// rather than the current state.
        /// </summary>
        private bool everBeenVisible = false;

        public ContentTypeId ContentType { get; private set; }

        public ImageObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer) : base(oid, opid, ultraParent, propertyContainer) { }

        public async Task Setup(ContentTypeId c, INotifyDataObject n, IProcessFeedback pf, ProgressObjectManager initializationProgress)
        {
            ndo = n;
            cid = c;
            this.initializationProgress = initializationProgress;
            importanceProp = ObjectPropertiesContainer.GetScalarProperty("importance");

            visibleProp = ObjectPropertiesContainer.GetBooleanProperty("vis");
            // Returning everBeenVisible rather than v.Value makes the flag sticky, so a later
            // false value does not clear it.
            visibleProp.Current.BindUntilTrue((v) =>
            {
                if (v.Value) everBeenVisible = true;
                return everBeenVisible;
            });

            // Board creation is skipped when BoardRoot already exists, so a second Setup reuses
            // the existing board.
            if (BoardRoot == null) { await DoCommonBoardSetup(BoardCreator.BoardType.ImageBoard, ObjectTypeIdentifier.MenuType.image, pf); }
            ObjectPropertiesContainer.GetStringProperty("objecttype").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, new StringGeneratorConst("image"));

            // lodstatus reads from lodStatusPropertyValue, which starts at -1 until the first load
            // succeeds.
            ObjectPropertiesContainer.DefineScalarPropertyDynamic("lodstatus", lodStatusPropertyValue, PropertyDefs.Objects_LodStatus_Meta);

            // Registration is keyed by ObjectId, and Shutdown unregisters with the same id.
            Singletons.LODController().Register(ObjectId, this, ndo.Name.Value);
        }

        /// <summary>
        /// -1 is the value published before any load has succeeded.
        /// </summary>
        private Setting<double> lodStatusPropertyValue = new Setting<double>(-1);

        public Dictionary<ObjectAssetIdentifier, LoDCapability> QueryLoDCapabilities()
        {
            // Every capability gets this same instance cost, whatever asset it describes.
            return ndo.ToLoDCapabilities(4000000);
        }

        public LoDDecisionMakingInfo QueryLoDDecisionInfo()
        {
            // A missing property value falls back to a bias of 0 and to not visible.
            var lodInfo = new LoDDecisionMakingInfo()
            {
                lodBias = (float)(importanceProp.Current.Value?.Value ?? 0),
                everBeenVisible = everBeenVisible,
                visible = visibleProp.Current.Value?.Value ?? false,
            };
            var s = SplatConstants.BoardSizeBoundingBox;
            // The sphere is centred on the board box's centre in world space. Its radius is half
            // the world length of the box diagonal: a box from (0,0,0) to (2,2,1) at unit scale
            // has a diagonal of 3, so the radius is 1.5.
            var b = new BoundingSphere(UltraParent.transform.TransformPoint(s.GetCenter().ToVec3()), UltraParent.transform.TransformVector((s.max - s.min).ToVec3()).magnitude * .5f);
            lodInfo.currentBounds = b;
            return lodInfo;
        }

        public async Task<bool> SwitchToAndLoad(LoDCapability cap, IProcessFeedback pf)
        {
            // Cancellation is checked before any state or status changes.
            pf?.CancelToken.ThrowIfCancellationRequested();
            if (HelperFunctions.NullOrDestroyed(UltraParent)) return false;

            Velletra.Base.ProcessSys.IProcessTaskHandle<TextureLoader.TextureLoadedEntry> newTexHandle = null;
            TextureLoader.TextureLoadedEntry result = null;
            try
            {
                // Status stays Loading only during the attempt, because the finally block always
                // sets Complete, even after failure or cancellation.
                status.Value = ObjectLoadStatusEnum.Loading;
                if (pf != null) initializationProgress?.Setup(pf.Progress);
                using (pf?.Progress?.Push(new ProgressStep("Fetch Content", "Acquiring Texture Image", new Velletra.Base.Math.Span(0f, .8f))))
                {
                    // The handle is assigned before the await, so the catch blocks can release it
                    // if the request throws.
                    result = await (newTexHandle = RequestTexture(cap.AssetCategory)).Task;
                }
                pf?.CancelToken.ThrowIfCancellationRequested();
                // After each await, the code checks again for cancellation and for a destroyed
                // parent. A destroyed parent is turned into cancellation, so the method returns
                // false without logging an error.
                if (HelperFunctions.NullOrDestroyed(UltraParent)) throw new OperationCanceledException("Parent Container destroyed midload, interpreting as cancellation.");

                using (pf?.Progress?.Push(new ProgressStep("Display Content", "Using acquired image", new Velletra.Base.Math.Span(.8f, 1f))))
                {
                    await BoardRoot.GetComponentInChildren<ITextureContentReciever>().UpdateContent(result.texture, ndo.GetFilenameExtension());
                }
                pf?.CancelToken.ThrowIfCancellationRequested();
                if (HelperFunctions.NullOrDestroyed(UltraParent)) throw new OperationCanceledException("Parent Container destroyed midload, interpreting as cancellation.");

                // The old texture is released only after the new one has been handed to the board,
                // so a failed load leaves the current texture held.
                liveTextureHandle?.Release();

                liveTextureHandle = newTexHandle;
                // Ownership moves to liveTextureHandle, so nothing else releases this handle.
                newTexHandle = null;
            }
            catch (OperationCanceledException)
            {
                newTexHandle?.Release();
                return false;
            }
            catch (Exception e)
            {
                newTexHandle?.Release();
                pf?.Messages?.Error($"Failure while acquiring image {ndo.Id}:{cap.AssetCategory} for ImageObjectManager: {e.Message}", e);
                return false;
            }
            finally
            {
                // The initial progress object serves the first load attempt only. Once cleared,
                // the null check at the Setup call skips it on later loads.
                initializationProgress?.Shutdown();
                initializationProgress = null;

                status.Value = ObjectLoadStatusEnum.Complete;
            }
            // Reached only after a successful load, so lodstatus never reports a level that
            // failed or was cancelled.
            lodStatusPropertyValue.Value = (double)cap.LodPropertyValue;
            return true;
        }

        private Velletra.Base.ProcessSys.IProcessTaskHandle<TextureLoader.TextureLoadedEntry> RequestTexture(ObjectAssetIdentifier conSel)
        {
            // The handle is returned without awaiting, and the caller owns it and must Release it.
            return ServerContentSystem.Instance.TextureContentStore.Request(new TextureRequest()
            {
                contentId = cid.ContentId,
                contentSelection = conSel,
            }, "Image Object Manager", new Setting<int>(0));
        }

        public override void Shutdown()
        {
            // Unregistering and then releasing the live texture stops further LOD calls and frees
            // the last texture.
            base.Shutdown();
            Singletons.LODController().Unregister(ObjectId);
            liveTextureHandle?.Release();
            liveTextureHandle = null;
        }
    }
}
