/*
 * Shows each 3D image annotation as a tag under the boards center: a root that follows this
 * GameObject through TransformCopierScript, plus a Text3d prefab instance holding the tag menu and
 * image. Setup subscribes to the watcher and replays existing entries. An add builds the tag once
 * and reuses it later; a change moves it, refreshes session tracking and starts a texture load. A
 * removal only deactivates the tag. Each tag's texture handle lives in its Image3DRecord, and
 * Shutdown destroys every tag and releases the handles.
 */
using Velletra.Base.Collections;
using Velletra.Base.Logging;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.UI.Content;
using System;
using System.Collections.Generic;
using UnityEngine;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using System.Numerics;
using System.Threading.Tasks;
using Assets.Scripts;
using Velletra.EngineConnector;


public class Image3DVisualizer : MonoBehaviour, ILiveJournalObjectVisualizer
{
    /// <summary>
    /// texHandle is null when no load was started or after a failed load cleared it.
    /// </summary>
    private class Image3DRecord
    {
        public GameObject ob;
        public IProcessTaskHandle<TextureLoader.TextureLoadedEntry> texHandle;
    }

    Dictionary<PropertyId, Image3DRecord> built3dAnnos = new Dictionary<PropertyId, Image3DRecord>();

    NotifyDictionary<PropertyId, OpInfo<OpImage3dLive>> anno3dSegments;

    /// <summary>
    /// The root is kept inactive while TransformCopierScript gets its sources and offset, then
    /// activated. The prefab instance becomes child 0, which later code reaches through
    /// GetChild(0).
    /// </summary>
    public void BuildImage3dTag(OperationIdLive opId, OpImage3dLive op)
    {
        GameObject tag = new GameObject();

        tag.AddComponent<ObjectTypeIdentifier>().ObjectType.Value = ObjectTypeIdentifier.MenuType.objectTag;

        tag.transform.SetParent(Singletons.BoardsCenter(), false);
        tag.AddComponent<TransformCopierScript>();
        tag.SetActive(false);
        // The sources are this GameObject and the nearest ImportTransformIdentifier among its
        // parents, with op.Point as the offset.
        tag.GetComponent<TransformCopierScript>().SetupSources(gameObject, true, true, false, Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<ImportTransformIdentifier>(gameObject).gameObject, TypeConverters.ToVec3(op.Point));
        tag.SetActive(true);

        GameObject tagMenuObj = Instantiate(Singletons.WellKnownAssets().Text3dPrefab);
        tagMenuObj.transform.SetParent(tag.transform, false);

        tag.name = "ObjectImageTag: " + op.Image?.ToString();

        SessionObject sess = new SessionObject(op.ObjectContextPath, opId, tag, true);
        Singletons.SessionObjectTracker().SetSessionObject(sess);

        tagMenuObj.GetComponent<ObjectTagPointerInteraction>().SetSessionObject(sess);

        // The record starts with no handle; the add handler calls UpdateImage3dTag right after
        // this to start the load.
        built3dAnnos[op.ObjectContextPath] = new Image3DRecord()
        { ob = tag };

        tagMenuObj.GetComponent<ObjectTagVisualizer>().SetupImage(null);
    }

    /// <summary>
    /// The old handle is detached before the new request and released in the finally, after the
    /// replacement is in place.
    /// </summary>
    private void UpdateImage3dTag(OpInfo<OpImage3dLive> op)
    {
        PropertyId objectId = op.Op.ObjectContextPath;
        if (!built3dAnnos.TryGetValue(objectId, out Image3DRecord tagRoot))
            return;
        IProcessTaskHandle<TextureLoader.TextureLoadedEntry> cancel = tagRoot.texHandle; tagRoot.texHandle = null; // dispose after we update

        try
        {
            tagRoot.ob.GetComponent<TransformCopierScript>().UpdateOffset(TypeConverters.ToVec3(op.Op.Point));

            SessionObject sess = new SessionObject(op.Op.ObjectContextPath, op.GetOpId(), tagRoot.ob, true);

            ObjectTagPointerInteraction tagSelect = tagRoot.ob.transform.GetChild(0).GetComponent<ObjectTagPointerInteraction>();
            // The session object is re-registered only when it differs from the tag's current one,
            // as judged by Equals.
            if (!Equals(tagSelect.AffectedObject, sess))
            {
                tagSelect.SetSessionObject(sess);
                Singletons.SessionObjectTracker().SetSessionObject(sess);
            }

            // The op's Normal is used as the menu object's local position.
            tagRoot.ob.transform.GetChild(0).GetComponent<ObjectTagVisualizer>().MenuObject.transform.localPosition =
                TypeConverters.ToVec3(op.Op.Normal);

            if(op.Op.Image is ContentTypeId contentImage)
            {
                tagRoot.texHandle = ServerContentSystem.Instance.TextureContentStore.Request(
                    new TextureRequest() { contentId = contentImage.ContentId }, "Image 3D Visualizer", 0);
                _ = AwaitTextureHandle(tagRoot);
            }
            else
            {
                tagRoot.ob.transform.GetChild(0).GetComponent<ObjectTagVisualizer>().UpdateImage(null);
            }

            var type = tagRoot.ob.GetComponentInChildren<ObjectTypeIdentifier>(true);
            if(type != null)
                type.ObjectType.Value = ObjectTypeIdentifier.MenuType.objectTag;

            // Transient ops get their colliders disabled; others have them enabled.
            foreach (Collider col in tagRoot.ob.GetComponentsInChildren<Collider>(true))
                col.enabled = !op.IsTransient;
        }
        finally { cancel?.Release(); }
    }

    /// <summary>
    /// Captures the handle at the start, so the failure paths can tell whether a newer update has
    /// replaced it.
    /// </summary>
    private async Task AwaitTextureHandle(Image3DRecord tagRoot)
    {
        IProcessTaskHandle<TextureLoader.TextureLoadedEntry> handle = tagRoot.texHandle;
        try
        {
            TextureLoader.TextureLoadedEntry asset = await handle.Task;
            if (tagRoot.ob != null)
                tagRoot.ob.transform.GetChild(0).GetComponent<ObjectTagVisualizer>().UpdateImage(asset?.texture);
        }
        catch (OperationCanceledException) // task has been shutdown because the annotation was removed
        {
            // A replaced handle was already released by the update that replaced it.
            if (tagRoot.texHandle != handle)
                return;
            // A current handle that failed is released and cleared, so the record holds no handle
            // and the tag shows no image.
            tagRoot.texHandle.Release();
            tagRoot.texHandle = null;
            if (tagRoot.ob != null)
                tagRoot.ob.transform.GetChild(0).GetComponent<ObjectTagVisualizer>().UpdateImage(null);
        }
        catch (Exception e)
        {
            if (tagRoot.texHandle != handle)
                return;
            tagRoot.texHandle.Release();
            tagRoot.texHandle = null;
            if (tagRoot.ob != null)
                tagRoot.ob.transform.GetChild(0).GetComponent<ObjectTagVisualizer>().UpdateImage(null);
        }
    }

    public void Setup(LiveJournalObject journalOb)
    {
        anno3dSegments = journalOb.GetMultiEntryWatcher<PropertyId, OpImage3dLive>(key => key.Op.ObjectContextPath).ActiveOps;

        anno3dSegments.ItemAddedEvent += HandleNewAnno3D;
        anno3dSegments.ItemChangedEvent += HandleChangingAnno3D;
        anno3dSegments.ItemRemovedEvent += HandleRemovingAnno3D;

        foreach (KeyValuePair<PropertyId, OpInfo<OpImage3dLive>> anno3d in anno3dSegments)
            HandleNewAnno3D(anno3d.Key, anno3d.Value);
    }

    /// <summary>
    /// A tag for an object that was removed and then added again is reactivated and updated, not
    /// rebuilt.
    /// </summary>
    private void HandleNewAnno3D(PropertyId key, OpInfo<OpImage3dLive> item)
    {
        PropertyId objectId = item.Op.ObjectContextPath;
        if(built3dAnnos.ContainsKey(objectId))
        {
            built3dAnnos[objectId].ob.SetActive(true);
            UpdateImage3dTag(item);
        }
        else
        {
            BuildImage3dTag(item.GetOpId(), item.Op);
            UpdateImage3dTag(item);
        }
    }

    private void HandleChangingAnno3D(PropertyId key, OpInfo<OpImage3dLive> item, OpInfo<OpImage3dLive> prev)
    {
        UpdateImage3dTag(item);
    }

    private void HandleRemovingAnno3D(PropertyId key, OpInfo<OpImage3dLive> item)
    {
        PropertyId objectId = item.Op.ObjectContextPath;
        // The tag is only hidden and stays in the map along with its handle, so a later add can
        // reuse it; the indexer throws if none was built.
        built3dAnnos[objectId].ob.SetActive(false);
    }

    public void Shutdown()
    {
        if(anno3dSegments != null)
        {
            anno3dSegments.ItemAddedEvent -= HandleNewAnno3D;
            anno3dSegments.ItemChangedEvent -= HandleChangingAnno3D;
            anno3dSegments.ItemRemovedEvent -= HandleRemovingAnno3D;
        }

        // ob is set to null after Destroy so that a load still pending finds it null and skips its
        // image update.
        foreach (Image3DRecord anno in built3dAnnos.Values)
        {
            Destroy(anno.ob);
            anno.ob = null;
            anno.texHandle?.Release();
        }
        built3dAnnos.Clear();
    }
}
