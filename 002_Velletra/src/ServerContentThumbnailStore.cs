/*
 * Loads thumbnail textures for server objects, keyed by object id and thumbnail URL, through a
 * process pipeline that the constructor starts issuing. Process resolves the live object by id and
 * returns null when it has no thumbnail. Otherwise it fetches the image through the cache manager
 * and retries once on an exception. Decoding runs on the main thread, and Release disposes each
 * entry the store drops.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Base.Serialization;
using Velletra.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Velletra.EngineConnector;
using Velletra.Holo.HoloComponents;

public class ServerContentThumbnailStore : ProcessPipelineStore<Tuple<string, string>, TextureLoader.TextureLoadedEntry>
{
    private ServerContentCacheManager serverContentCacheManager;

    public ServerContentThumbnailStore(ProcessPipeline<TextureLoader.TextureLoadedEntry> pipeline, ServerContentCacheManager serverContentCacheManager) : base(pipeline)
    {
        this.serverContentCacheManager = serverContentCacheManager;
        this.pipeline.BeginIssuing();
    }

    protected override ProgressStep DescribeTask(Tuple<string, string> k, string providedDesc)
    {
        return new ProgressStep("Load Thumbnail", $"Thumbnail for {k}: {providedDesc}");
    }

    protected override async Task<TextureLoader.TextureLoadedEntry> Process(Tuple<string, string> k, IProcessFeedback pf)
    {
        using (pf?.Progress?.Push(new ProgressStep("Fetch Thumbnail", "Acquire thumbnail image data"), 0, ""))
        {
            // Only the id half of the key is used here; the URL actually fetched is read from the
            // live object.
            var indo = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(k.Item1);

            if (indo.Thumbnail.Value == null)
                return null;

            //Because we track our downloaded content by filename (which is also the hash of that content) - we can use the same download mechanic
            try
            {
                return await DoThumbnailFetch(pf, indo);
            }
            catch (Exception ex)
            {
                pf?.Messages?.DInfo($"Object Thumbnail {indo.Name} had an error while loading, will retry once...\n{ex}");
                // The retry is not wrapped, so a second failure propagates out of Process to the
                // pipeline.
                return await DoThumbnailFetch(pf, indo);
            }
        }
    }

    private async Task<TextureLoader.TextureLoadedEntry> DoThumbnailFetch(IProcessFeedback pf, Velletra.Comm.Comm.NotifyApi.INotifyDataObject indo)
    {
        return await serverContentCacheManager.GetObjectThumbnail<TextureLoader.TextureLoadedEntry>(indo.ToUoiDeprecateMe(), async (uoi2, stream, len, pf2) =>
        {
            return await Singletons.Scheduler().ExecInMainThreadTask(async () =>
            {
                try
                {
                    // The extension is taken from the path of the resolved remote URI, so a query
                    // string does not become part of it. A URL ending in .../thumb decodes as
                    // .png, and .../a.JPG decodes as .jpg.
                    var ext = Path.GetExtension(UserSettings.Instance.ApiEndpoint.GetUriForRemoteContent(indo.Thumbnail.Value.url).AbsolutePath);
                    if (string.IsNullOrWhiteSpace(ext))
                        ext = ".png";

                    return await TextureLoader.ConvertImageStreamToTexture(stream, len, ext.ToLowerInvariant(), indo.GetDisplayName().Value, false, default(TextureAssetHoloStreamComponent.ImageFilteringEnum), false, true);
                }
                catch (Exception ex)
                {
                    // Decode failures are logged and turned into a null entry instead of throwing,
                    // so they do not trigger the retry in Process.
                    pf?.Messages?.Error("Failure to load object thumbnail content image @" + indo.Thumbnail.Value.url + ": ", ex);
                    return null;
                }
            }, nameof(DoThumbnailFetch));
        }, pf);
    }

    /// <summary>
    /// Entries can be null when there is no thumbnail or decoding failed, hence the
    /// null-conditional dispose.
    /// </summary>
    protected override void Release(Tuple<string, string> k, TextureLoader.TextureLoadedEntry v)
    {
        v?.Dispose();
    }
}
