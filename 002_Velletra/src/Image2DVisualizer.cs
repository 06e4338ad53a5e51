/*
 * Builds and maintains one textured quad per 2D image annotation on a board, keyed by the
 * annotation's ObjectContextPath. Setup subscribes to the journal watcher's add, change and remove
 * events and replays entries that already exist. Each update moves the quad and starts a texture
 * request, and the async result is applied only while that request is still the object's current
 * one. The built-object and renderable maps are shared with the Annotation2dVisualizer on the same
 * GameObject, while the local maps hold only this class's objects and texture handles. After
 * visible changes the board is enqueued for re-rendering and a memory cost over the local objects
 * is recomputed.
 */
using Velletra.Base.Collections;
using Velletra.Base.Logging;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.UI.Content;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using System.Collections.Generic;
using System.Linq;
using Velletra.EngineConnector;


public class Image2DVisualizer : MonoBehaviour, ILiveJournalObjectVisualizer
{
    /// <summary>
    /// Only the image objects created here, a subset of the shared built map; ComputeAndUpdateCost
    /// sums over this map alone.
    /// </summary>
    Dictionary<PropertyId, GameObject> localAnnotationLookup = new Dictionary<PropertyId, GameObject>();
    /// <summary>
    /// At most one texture handle per object: UpdateImage2d swaps in a new handle and releases the
    /// old one, and DoAwaitTextureHandle compares against the stored handle to drop results from
    /// older requests.
    /// </summary>
    Dictionary<PropertyId, IProcessTaskHandle<TextureLoader.TextureLoadedEntry>> localTexHandlesLookup = new Dictionary<PropertyId, IProcessTaskHandle<TextureLoader.TextureLoadedEntry>>();

    /// <summary>
    /// Resolved with GetComponent on every access, so without an Annotation2dVisualizer on the same
    /// GameObject any use throws a NullReferenceException.
    /// </summary>
    protected new Dictionary<PropertyId, GameObject> builtAnnotationsLookup => GetComponent<Annotation2dVisualizer>().builtAnnotationsLookup;
    /// <summary>
    /// Pair holds the board state in A and the journal time in B; the change handler rewrites only
    /// B in place.
    /// </summary>
    protected new Dictionary<PropertyId, Pair<BoardStateLive, LiveTime>> renderableAnnotationsLookup => GetComponent<Annotation2dVisualizer>().renderableAnnotationsLookup;

    /// <summary>
    /// The object is registered in both the shared and the local map and left inactive; nothing in
    /// this class activates it.
    /// </summary>
    protected GameObject AddOpObject(string prefix, PropertyId objectId)
    {
        // create new ocular object and set default stuff
        GameObject obj = new GameObject($"{prefix}: {objectId}");
        obj.layer = Layers.TextureRenderLayer;
        builtAnnotationsLookup[objectId] = obj;
        localAnnotationLookup[objectId] = obj;
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// The renderer is set to write no motion vectors and to neither cast nor receive shadows.
    /// </summary>
    protected MeshRenderer AddMeshRenderer(GameObject obj)
    {
        MeshRenderer renderer = obj.AddComponent<MeshRenderer>();
        renderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
        renderer.receiveShadows = false;
        renderer.shadowCastingMode = ShadowCastingMode.Off;
        return renderer;
    }

    /// <summary>
    /// Must run before any event is handled, since it assigns Annotation2ds, which every handler
    /// and the cost update iterate or index.
    /// </summary>
    public void Setup(LiveJournalObject journalOb)
    {
        // Entries are keyed by ObjectContextPath, so each object has at most one live image op.
        Annotation2ds = journalOb.GetMultiEntryWatcher<PropertyId, OpImage2dLive>(key => key.Op.ObjectContextPath).ActiveOps;

        Annotation2ds.ItemAddedEvent += HandleNewAnnotation2D;
        Annotation2ds.ItemChangedEvent += HandleAnnotation2DChanged;
        Annotation2ds.ItemRemovedEvent += HandleAnnotation2DRemoved;

        // Watcher events only report later changes, so entries present now are built through the
        // same path as new additions.
        foreach (KeyValuePair<PropertyId, OpInfo<OpImage2dLive>> annotation in Annotation2ds)
            HandleNewAnnotation2D(annotation.Key, annotation.Value);

        AnnotationSurfaceController surf = GetComponent<AnnotationSurfaceController>();
        surf.BoardRatio.ChangedEvent += BoardAspectRatioChanged;
        if (Annotation2ds.Count > 0) // possibility that we're setting this whiteboard up to show on default while it has no annotations
            Singletons.RenderingController().EnqueueBoard(surf);
    }

    /// <summary>
    /// Every annotation is rebuilt through the change handler, with the current item passed as both
    /// new and previous value.
    /// </summary>
    private void BoardAspectRatioChanged(float newvalue, float oldvalue)
    {
        // this will need to be done to all 2d annotations, so recreate all of them, similar to text
        foreach (KeyValuePair<PropertyId, OpInfo<OpImage2dLive>> annot in Annotation2ds)
            HandleAnnotation2DChanged(annot.Key, annot.Value, annot.Value);
    }

    private void HandleNewAnnotation2D(PropertyId key, OpInfo<OpImage2dLive> item)
    {
        PropertyId objectId = item.Op.ObjectContextPath;

        // Replaces any earlier entry for the same object with the new board state and time.
        renderableAnnotationsLookup[objectId] = new(item.Op.BoardState, item.Time);
        // An object already built, for example by an earlier add, is only updated and not created
        // a second time.
        if (!builtAnnotationsLookup.ContainsKey(objectId))
            SetupNewImage2d(objectId, item.GetOpId());
        UpdateImage2d(item.GetOpId(), item.Op);

        Singletons.RenderingController().EnqueueBoard(GetComponent<AnnotationSurfaceController>());
    }

    private void HandleAnnotation2DChanged(PropertyId key, OpInfo<OpImage2dLive> item, OpInfo<OpImage2dLive> prev)
    {
        PropertyId objectId = item.Op.ObjectContextPath;
        // Mutates the stored Pair in place; the indexer throws if the add handler never created an
        // entry for this object.
        renderableAnnotationsLookup[objectId].B = item.Time;

        UpdateImage2d(item.GetOpId(), item.Op);
        Singletons.RenderingController().EnqueueBoard(GetComponent<AnnotationSurfaceController>());
    }

    private void HandleAnnotation2DRemoved(PropertyId key, OpInfo<OpImage2dLive> item)
    {
        PropertyId objectId = item.Op.ObjectContextPath;

        renderableAnnotationsLookup.Remove(objectId);

        // The indexer throws if no object was built for this id.
        GameObject remove = builtAnnotationsLookup[objectId];
        builtAnnotationsLookup.Remove(objectId);
        localAnnotationLookup.Remove(objectId);
        HelperFunctions.DestroyAndFreeMeshesAndMaterials(remove);

        // Releasing a pending load here makes its await finish without drawing, because the stored
        // handle is gone.
        if (localTexHandlesLookup.TryGetValue(objectId, out var texHandle))
        {
            texHandle.Release();
            localTexHandlesLookup.Remove(objectId);
        }

        Singletons.RenderingController().EnqueueBoard(GetComponent<AnnotationSurfaceController>());
        ComputeAndUpdateCost();
    }

    /// <summary>
    /// Creates a quad with its own unlit material per image, registers it for session tracking and
    /// refreshes the cost.
    /// </summary>
    private void SetupNewImage2d(PropertyId id, OperationIdLive opId)
    {
        GameObject obj = AddOpObject("AnnoImage: ", id);
        obj.AddComponent<MeshFilter>();

        MeshRenderer renderer = AddMeshRenderer(obj);
        renderer.material = new Material(InternalShaderAccess.UnlitShader);
        renderer.material.EnableKeyword("_SMOOTHFADE");
        renderer.material.renderQueue = 3000;

        // setup object tracking
        SessionObject sess = new SessionObject(id, opId, obj, true);
        Singletons.SessionObjectTracker().SetSessionObject(sess);

        ComputeAndUpdateCost();
    }

    private void UpdateImage2d(OperationIdLive opId, OpImage2dLive op)
    {
        PropertyId objectId = op.ObjectContextPath;
        if (!builtAnnotationsLookup.TryGetValue(objectId, out var obj))
            return; // this also prevents visualization when the SetupNew... hasn't finished with awaiting texHandle

        // make sure we cancel the texturehandle before any awaits, which this function has
        IProcessTaskHandle<TextureLoader.TextureLoadedEntry> cancel = null;
        if (localTexHandlesLookup.TryGetValue(objectId, out var tex))
        {
            localTexHandlesLookup.Remove(objectId);
            cancel = tex; // dispose AFTER we've finished updating
        }

        try
        {
            // setup object tracking
            SessionObject sess = new SessionObject(objectId, opId, obj, true);
            Singletons.SessionObjectTracker().SetSessionObject(sess);

            obj.transform.localPosition = new Vector3(op.Point.X, op.Point.Y);
            // Example: a Rotation of 30 gives Euler angles (0, -180, 150).
            obj.transform.eulerAngles = new Vector3(0, -180, 180 - op.Rotation);

            if(op.Image is ContentTypeId contentImage)
            {
                IProcessTaskHandle<TextureLoader.TextureLoadedEntry> texHandle = ServerContentSystem.Instance.TextureContentStore.Request(
                    new TextureRequest() { contentId = contentImage.ContentId }, "Image 2D Visualizer", 0);
                localTexHandlesLookup.Add(objectId, texHandle);

                // The task is discarded; DoAwaitTextureHandle handles its own exceptions and
                // applies the result later.
                _ = DoAwaitTextureHandle(objectId, op, texHandle);
            }
            else
            {
                // Images that are not a content reference show the loading image at once, with no
                // request.
                ImageArrived(Singletons.WellKnownAssets().loadingImage, op.Height, obj.GetComponent<MeshFilter>());
            }

            Singletons.RenderingController().EnqueueBoard(GetComponent<AnnotationSurfaceController>());
            ComputeAndUpdateCost();
        }
        finally { cancel?.Release(); }
    }
    /// <summary>
    /// A completed load applies its texture; a cancelled or failed load applies the texture named
    /// "transparent". Each path first checks that the object is still built and this handle is
    /// still the stored one, and the finally enqueues the board on every outcome.
    /// </summary>
    private async Task DoAwaitTextureHandle(PropertyId itemId, OpImage2dLive op, IProcessTaskHandle<TextureLoader.TextureLoadedEntry> texHandle)
    {
        try
        {
            TextureLoader.TextureLoadedEntry asset = await texHandle.Task;
            // The object may have been removed or given a newer load while this one was pending; in
            // that case nothing is drawn.
            if (!builtAnnotationsLookup.TryGetValue(itemId, out var obj) || !localTexHandlesLookup.TryGetValue(itemId, out var cur) || !ReferenceEquals(cur, texHandle))
                return; // disposed or cancel before awaited value completion

            ImageArrived(asset?.texture, op.Height, obj.GetComponent<MeshFilter>());
        }
        catch (OperationCanceledException) // task has been shutdown because the annotation was removed
        {
            if (!builtAnnotationsLookup.TryGetValue(itemId, out var obj) || !localTexHandlesLookup.TryGetValue(itemId, out var cur) || !ReferenceEquals(cur, texHandle))
                return; // disposed or cancel before awaited value completion
           
            ImageArrived(AssetsAccessor.Images.Instance.StringToTexture("transparent") as Texture2D, op.Height, obj.GetComponent<MeshFilter>());
        }
        catch (Exception e)
        {
            if (!builtAnnotationsLookup.TryGetValue(itemId, out var obj) || !localTexHandlesLookup.TryGetValue(itemId, out var cur) || !ReferenceEquals(cur, texHandle))
                return; // disposed or cancel before awaited value completion
            ImageArrived(AssetsAccessor.Images.Instance.StringToTexture("transparent") as Texture2D, op.Height, obj.GetComponent<MeshFilter>());
        }
        finally
        {
            Singletons.RenderingController().EnqueueBoard(GetComponent<AnnotationSurfaceController>());
        }
    }

    /// <summary>
    /// Sizes the quad from the op height and the texture aspect. Example: height 1024 and an
    /// 800x400 texture give a first argument of 1024/2048 = 0.5 and a second of 2 * 1024/2048 =
    /// 1.0.
    /// </summary>
    private void ImageArrived(Texture2D asset, float height, MeshFilter meshFilter)
    {
        MeshRenderer renderer = meshFilter.GetComponent<MeshRenderer>();
        Texture2D newTex = asset;
        // The render queue is read before the texture is assigned so it can be restored
        // afterwards.
        int initialQueue = meshFilter.GetComponent<MeshRenderer>().material.renderQueue;

        renderer.material.mainTexture = newTex;
        renderer.material.renderQueue = initialQueue; // this gets destroyed for some reason in SetMainTexture
        meshFilter.mesh = CreateImageMesh(height / 2048f, newTex.width / (float)newTex.height * height / 2048f);

        Singletons.RenderingController().EnqueueBoard(GetComponent<AnnotationSurfaceController>());
        ComputeAndUpdateCost();
    }

    /// <summary>
    /// The arguments are half extents: the quad is centered on the origin, spans 2*width by
    /// 2*height, and is drawn as triangles 0-1-2 and 0-2-3.
    /// </summary>
    private UnityEngine.Mesh CreateImageMesh(float width, float height)
    {
        Mesh mesh = new Mesh();
        mesh.name = "ScriptedMesh";

        mesh.vertices = new Vector3[] {
            new Vector3(-width, -height, 0), new Vector3(width, -height, 0), new Vector3(width, height, 0), new Vector3(-width, height, 0)
        };
        mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// Unsubscribes first so no handler runs during teardown, then destroys each object in the
    /// shared built map and releases its handle.
    /// </summary>
    public void Shutdown()
    {
        if(Annotation2ds != null)
        {
            Annotation2ds.ItemAddedEvent -= HandleNewAnnotation2D;
            Annotation2ds.ItemChangedEvent -= HandleAnnotation2DChanged;
            Annotation2ds.ItemRemovedEvent -= HandleAnnotation2DRemoved;
        }

        // Iterates a ToList snapshot because entries are removed inside the loop, which would
        // break enumeration of the live dictionary.
        foreach(KeyValuePair<PropertyId, GameObject> anno in builtAnnotationsLookup.ToList())
        {
            GameObject remove = anno.Value;
            builtAnnotationsLookup.Remove(anno.Key);
            localAnnotationLookup.Remove(anno.Key);
            HelperFunctions.DestroyAndFreeMeshesAndMaterials(remove);

            if (localTexHandlesLookup.TryGetValue(anno.Key, out var texHandle))
            {
                localTexHandlesLookup.Remove(anno.Key);
                texHandle.Release();
            }
        }
    }

    /// <summary>
    /// Null until Setup runs; Shutdown checks for that.
    /// </summary>
    public NotifyDictionary<PropertyId, OpInfo<OpImage2dLive>> Annotation2ds;

    /// <summary>
    /// Exposed as read-only; ComputeAndUpdateCost casts it back to the writable setting to store
    /// each new total.
    /// </summary>
    public IReadonlySetting<float> CurrentCost { get; } = new Setting<float>(0f);

    /// <summary>
    /// Adds each local object's mesh cost and its texture size in MiB at 4 bytes per pixel, so a
    /// 1024x512 texture adds 2.0. Objects without a mesh add nothing, and the total replaces the
    /// previous value.
    /// </summary>
    public IReadonlySetting<float> ComputeAndUpdateCost()
    {
        // compute cost
        float cost = 0f;
        foreach (KeyValuePair<PropertyId, GameObject> anno in localAnnotationLookup)
        {
            Mesh m = anno.Value?.GetComponent<MeshFilter>()?.mesh;
            if (m == null)
                continue;

            cost += HelperFunctions.ComputeMeshCost(m);
            Texture2D t = anno.Value.GetComponent<MeshRenderer>().material.mainTexture as Texture2D;
            if (t != null)
                cost += t.width * t.height * 4f / 1024f / 1024;
        }

        (CurrentCost as ISetting<float>).Value = cost;
        return CurrentCost;
    }
}
