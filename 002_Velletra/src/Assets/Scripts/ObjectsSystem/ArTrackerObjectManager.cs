/*
 * Builds and tears down an AR tracker object. Setup marks it as loading, tags it as an artracker
 * with read-write environment access, and creates the tracker prefab under UltraParent once. It
 * then loads the content image through the texture store and hands the image to the tracker's
 * texture receiver. The texture handle in the field keeps the image alive until a later Setup
 * replaces it or Shutdown releases it. Activate and Deactivate use the root that Setup creates.
 */
using System.Threading.Tasks;
using Velletra.Base;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.StringProp;
using Velletra.EngineConnector;
using Velletra.LiveRoomSystem;
using Velletra.RtcCommon;
using UnityEngine;


namespace Assets.Scripts.ObjectsSystem
{
    public class ArTrackerObjectManager : AObjectTypeManager
    {
        public ContentTypeId ContentType { get; private set; }

        private Velletra.Comm.Comm.NotifyApi.INotifyDataObject ndo;

        private IProcessTaskHandle<TextureLoader.TextureLoadedEntry> textureHandle;

        private GameObject arTrackerRoot;

        public ArTrackerObjectManager (PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer) : 
            base(oid, opid, ultraParent, propertyContainer)
        {
        }

        public async Task Setup(ContentTypeId cid, Velletra.Comm.Comm.NotifyApi.INotifyDataObject ndo, IProcessFeedback pf)
        {
            status.Value = ObjectLoadStatusEnum.Loading;

            // Writes the type as a constant string generator under the content-assigned id and its
            // priority.
            ObjectPropertiesContainer.GetStringProperty("objecttype").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, new StringGeneratorConst("artracker"));

            ContentType = cid;
            ObjectTypeIdentifier.ObjectType.Value = ObjectTypeIdentifier.MenuType.arTracker;
            ObjectTypeIdentifier.AccessAs.Value = ObjectMemberEntityType.Environment;
            ObjectTypeIdentifier.AccessLevel.Value = ObjectMemberAccess.RW;

            // A repeated Setup keeps the existing root and only reloads the image.
            if (arTrackerRoot == null)
            {
                arTrackerRoot = GameObject.Instantiate(Singletons.WellKnownAssets().ArTrackerPrefab);
                arTrackerRoot.transform.SetParent(UltraParent.transform, false);

                await DoPostCreationCommonInitialization(arTrackerRoot, pf);
            }

            IProcessTaskHandle<TextureLoader.TextureLoadedEntry> newTextureHandle = null;
            try
            {
                //Load image
                newTextureHandle = ServerContentSystem.Instance.TextureContentStore.Request(new TextureRequest() { contentId = cid.ContentId }, "Image Object Manager", 0);

                // A cancelled load is swallowed: status stays Loading, yet the new handle is still
                // swapped in below.
                try
                {
                    var ret = await pf.FollowMessagesAndProgressOfAndAwait(newTextureHandle, 0.02f);

                    // The tracker's content id comes from the ndo parameter, not from cid.
                    arTrackerRoot.GetComponentInChildren<ArTrackerComponent>().ContentId = ndo.Id;
                    await arTrackerRoot.GetComponentInChildren<ITextureContentReciever>().UpdateContent(ret?.texture, ndo.GetFilenameExtension());

                    status.Value = ObjectLoadStatusEnum.Complete;
                }
                catch (System.OperationCanceledException)
                {
                }

                // The old handle is released only after the new one has been obtained, so the
                // previous image stays held while its replacement loads.
                textureHandle?.Release();
                textureHandle = newTextureHandle;
            }
            catch (System.Exception)
            {
                // Any other failure marks the object destroyed, releases both the new handle and
                // any previous one, and rethrows to the caller.
                status.Value = ObjectLoadStatusEnum.Destroyed;

                newTextureHandle?.Release();
                textureHandle?.Release();
                textureHandle = null;

                throw;
            }

        }
      
        public override void Activate()
        {
            arTrackerRoot.gameObject.SetActive(true);
        }

        public override void Deactivate()
        {
            arTrackerRoot.gameObject.SetActive(false);
        }

        public override void Shutdown()
        {

            CommonShutdown(arTrackerRoot);

            textureHandle?.Release();
            // Clearing the field means a second Shutdown does not release the handle again.
            textureHandle = null;

            GameObject.Destroy(arTrackerRoot);
        }
    }
}
