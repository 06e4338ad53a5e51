/*
 * Exposes a texture asset as an object with properties. Setup publishes the meta properties (type,
 * asset type, name and usage), registers the texture and thumbnail contexts, and marks the object
 * Complete without loading any pixels. A texture is loaded only when RequestTextureHandle is
 * called. When that load finishes, the texture property bindings are rebuilt on the main thread.
 * Shutdown raises Disposed and releases the bindings.
 */
using System;
using System.Threading.Tasks;
using static Velletra.Base.Graphics.Image2D;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.PropRenderers;
using Velletra.EngineConnector.UnityServices;
using UnityEngine;
using StringProp = Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Comm.LocalTypes;

namespace Assets.Scripts.ObjectsSystem
{
    public class TextureAssetObjectManager : AObjectTypeManager, IDisposedElement
    {
        public event Action Disposed;

        public INotifyDataObject ndo;
        /// <summary>
        /// Bindings for the most recently loaded texture; each finished load replaces them.
        /// </summary>
        private TexturePropertyBindings props;

        public TextureAssetObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager objectPropertiesContainer) : base(oid, opid, ultraParent, objectPropertiesContainer)
        {

        }

        public void Setup(INotifyDataObject ndo)
        {
            this.ndo = ndo;

            // Property definitions are tied to this object's lifetime through
            // DisposableDestructionHelpers.
            DisposableDestructionHelpers.DisposeOnDestroy(ObjectPropertiesContainer.DefineStringProperty("type"
                , "asset", PropertyDefs.PropertyContext_Type_Meta)
                , this);
            DisposableDestructionHelpers.DisposeOnDestroy(ObjectPropertiesContainer.DefineStringProperty("assettype"
                , "texture", PropertyDefs.PropertyContext_AssetType_Meta)
                , this);

            // Set at one below ContentAssignedPriority, using the asset's display name.
            ObjectPropertiesContainer.GetStringProperty("name").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority - 1, new StringProp.StringGeneratorConst(ndo.GetDisplayNameValue()));

            // Follows ndo.Usage as a lower-case string; for example, ThreeDicon becomes
            // "threedicon".
            Reg(ObjectPropertiesContainer.DefineStringPropertyDynamic("usage", ndo.Usage.Translating(u => u.ToString().ToLowerInvariant())
                , PropertyDefs.Assets_SourceUsage_Meta));

            Reg(ObjectPropertiesContainer.AddContext(new TextureAssetContext(this, ndo.Usage.Value == Velletra.Comm.Comm.LiveTypes.ObjectUsageEnum.ThreeDicon)));
            Reg(ObjectPropertiesContainer.AddContext(new TextureAssetThumbnailContext(this)));

            status.Value = ObjectLoadStatusEnum.Complete;
        }

        /// <summary>
        /// Requires that Setup ran first. Each call makes a new store request, which is handed back
        /// at once while a background wait binds the result later. A ThreeDicon usage asks for a
        /// ThreeDIconTexture.
        /// </summary>
        public IProcessTaskHandle<TextureLoader.TextureLoadedEntry> RequestTextureHandle()
        {
            if (ndo == null) throw new Exception($"Cannot request a texture handle on a {nameof(TextureAssetObjectManager)} with no content id.");
            
            var texReq = ServerContentSystem.Instance.TextureContentStore.Request(new TextureRequest() { contentId = ndo.Id , asTextureType = ndo.Usage.Value == Velletra.Comm.Comm.LiveTypes.ObjectUsageEnum.ThreeDicon ? ImageTextureTypeEnum.ThreeDIconTexture : ImageTextureTypeEnum.Texture}, "Texture Asset Object Manager");
            Task.Run(() => HandleAwaitTextureLoad(texReq));
            return texReq;
        }

        
        /// <summary>
        /// Waits off the main thread, then disposes the previous bindings and binds the new texture
        /// on the main thread.
        /// </summary>
        private async void HandleAwaitTextureLoad(IProcessTaskHandle<TextureLoader.TextureLoadedEntry> texReq)
        {
            var tex = await texReq.Task;

            Singletons.Scheduler().ExecInMainThread(() =>
            {

                props?.Dispose();

                var impl = new UnityTextureImplementation(tex.texture);

                props = new TexturePropertyBindings(impl);
                props.Setup(ObjectPropertiesContainer);
            }, nameof(HandleAwaitTextureLoad));
        }
        

        /// <summary>
        /// Each call creates a new live thumbnail, passing the "icn_image" texture, and ties its
        /// disposal to this object.
        /// </summary>
        public Velletra.Base.Settings.IReadonlySetting<Texture> RequestThumbnailHandle()
        {
            if (ndo == null) throw new Exception($"Cannot request a texture handle on a {nameof(TextureAssetObjectManager)} with no content id.");

            var thumbnail = new ServerContentThumbnailLive(ndo, Velletra.UI.Content.AssetsAccessor.Images.Instance.StringToTexture("icn_image"));
            DisposableDestructionHelpers.DisposeOnDestroy(thumbnail, this);
            return thumbnail.Thumbnail;
        }

        /// <summary>
        /// This manager creates no scene object, so there is nothing to activate or deactivate.
        /// </summary>
        public override void Activate()
        {

        }

        public override void Deactivate()
        {

        }

        /// <summary>
        /// Disposed is raised before the bindings are released and the status becomes Destroyed.
        /// </summary>
        public override void Shutdown()
        {
            Disposed?.Invoke();

            props?.Dispose();
            props = null;

            status.Value = ObjectLoadStatusEnum.Destroyed;
        }
    }
}
