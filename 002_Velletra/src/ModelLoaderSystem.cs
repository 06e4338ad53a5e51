/*
 * Loads Holo model content into inactive Unity GameObjects through a process pipeline, keyed by
 * ModelRequest. Process runs on a worker thread: it starts listening to the content object, picks
 * the requested asset, and hands its decrypted stream to a HoloToUnity importer. The load is
 * retried once on any failure other than cancellation. A missing object (status 404) or a missing
 * asset yields null rather than an error. Release destroys the GameObject together with the
 * textures, cubemaps, video players and meshes its holo components reference.
 */
using System;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using Velletra.Holo.Exchange;
using UnityEngine;

public class ModelRequest
{
    public readonly string ContentId;
    public readonly ObjectAssetIdentifier ContentSelection;

    public ModelRequest(string contentId, ObjectAssetIdentifier contentSelection)
    {
        ContentId = contentId;
        ContentSelection = contentSelection;
    }
    
    public override bool Equals(object obj)
    {
        // The pattern fails for null or for other types, so this returns false instead of
        // throwing.
        return (obj as ModelRequest is { } mr) && ContentId == mr.ContentId && ContentSelection == mr.ContentSelection;
    }

    protected bool Equals(ModelRequest other)
    {
        return ContentId == other.ContentId && ContentSelection == other.ContentSelection;
    }

    /// <summary>
    /// Equal requests must hash alike to serve as store keys. A null ContentId hashes as 0, the 397
    /// factor spreads the ContentId bits before the XOR, and unchecked lets the product wrap
    /// instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            return ((ContentId != null ? ContentId.GetHashCode() : 0) * 397) ^ ContentSelection.GetHashCode();
        }
    }

    public override string ToString()
    {
        return $"ModelReq {ContentId}: {ContentSelection}";
    }
}

public class ModelLoaderSystem : ProcessPipelineStore<ModelRequest, GameObject>
{
    public ModelLoaderSystem(ProcessPipeline<GameObject> pipeline) : base(pipeline)
    {
        pipeline.BeginIssuing();
    }

    protected override ProgressStep DescribeTask(ModelRequest k,
        string providedDesc)
    {
        return new ProgressStep("Load Model", $"Load {k.ContentId} {k.ContentSelection}, for {providedDesc}.");
    }

    protected override async Task<GameObject> Process(ModelRequest k, IProcessFeedback pf)
    {
        var scs = ServerContentSystem.Instance;

        // The whole load runs as one worker-thread task. Only SetActive is sent back to the main
        // thread, since Unity object state must be changed there.
        return await Singletons.Scheduler().ExecInWorkerThreadTask(async () =>
        {
            using var outerProg = pf?.Progress?.Push(new ProgressStep("Fetch Content", "Acquire and load file content", new Velletra.Base.Math.Span(0f,1f)));
            INotifyDataObject ndo;
            try
            {
                ndo = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(k.ContentId);
            }
            catch (ErrorInfo ei)
            {
                // Only a 404 is treated as absence: it is logged as info and gives a null model.
                // Any other ErrorInfo propagates.
                if (ei.status == 404)
                {
                    pf?.Messages?.Info($"Content not found: {ei.message}");
                    return null;
                }

                throw;
            }

            if (!ndo.Assets.TryGetValue(k.ContentSelection, out var asset))
                return null;
            
            // This step covers the last three quarters (0.25 to 1) of the outer progress span.
            using var loadProg = pf?.Progress?.Push(new ProgressStep("Load Content", "Load Holo content into Unity (" + asset.length.ToPrettySize() + ")", new Velletra.Base.Math.Span(0.25f,1f)));
            
            try
            {
                return await scs.ContentManager.GetAndDecryptObject<GameObject>(ndo.ToUoiDeprecateMe(), asset,
                    async (uoi2, stream, len, pf2) =>
                    {
                        var imp = new HoloToUnity(Singletons.ObjectImportHolder().gameObject, new HoloComponentFactories());

                        var go = await imp.LoadHoloStreamAsync(stream, len, Singletons.Scheduler(), pf2);
                    
                        // Models come back deactivated, so callers decide when to show them.
                        await Singletons.Scheduler().ExecInMainThreadTask(() => go.SetActive(false));
                        return go;
                    }, pf);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown before the general handler so that a cancelled load is
                // not retried.
                throw;
            }
            catch (Exception ex)
            {
                pf?.Messages?.DWarning($"Object {ndo.Name} had an error while loading, will retry once...");
                // The retry repeats the same load once. If it also fails, that exception leaves
                // Process.
                return await scs.ContentManager.GetAndDecryptObject<GameObject>(ndo.ToUoiDeprecateMe(), asset,
                    async (uoi2, stream, len, pf2) =>
                    {
                        var imp = new HoloToUnity(Singletons.ObjectImportHolder().gameObject, new HoloComponentFactories());

                        var go = await imp.LoadHoloStreamAsync(stream, len, Singletons.Scheduler(), pf2);
                    
                        await Singletons.Scheduler().ExecInMainThreadTask(() => go.SetActive(false));
                        return go;
                    }, pf);
            }
        });
    }

    protected override void Release(ModelRequest k, GameObject v)
    {
        // The base release runs first. A GameObject that is null or already destroyed is then
        // skipped.
        base.Release(k, v);
        
        if (v.NullOrDestroyed())
            return;
        
        //This is just a workaround for single instance dispose; this pass needs to happen ahead of the holo component destruction itself.
        var hca = v.GetComponentInChildren<HoloComponentAccessor>();
        if (hca != null)
        {
            foreach (var hc in hca.IdComponents.Components)
            {
                if(hc.Object is Texture hco)
                    UnityEngine.Object.Destroy(hco);
                
                if(hc.Object is Cubemap hco2)
                    UnityEngine.Object.Destroy(hco2);

                if (hc.Object is UnityEngine.Video.VideoPlayer hco3)
                    UnityEngine.Object.Destroy(hco3);

                if (hc.Object is Mesh hco4)
                    UnityEngine.Object.Destroy(hco4);
            }
            
        }
        
        UnityEngine.Object.Destroy(v);
    }
}
