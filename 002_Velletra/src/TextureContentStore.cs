/*
 * Loads image and lighting object content as textures, caching one result per TextureRequest in a
 * process pipeline store that the constructor starts issuing. Process checks the object's category
 * and picks the requested asset. It then downloads and decrypts the asset on a worker thread and
 * decodes it into a texture on the main thread, retrying once on any failure other than
 * cancellation. FetchRawTextureData follows the same download path but stores the raw decrypted
 * bytes on a stream component instead of decoding them. Release disposes entries the store lets
 * go.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Graphics;
using Velletra.Base.ProcessSys;
using Velletra.Base.Serialization;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Velletra.EngineConnector;
using Velletra.Holo.HoloComponents;

/// <summary>
/// Acts as the store key: two requests share a loaded texture only when id, asset selection,
/// texture type and filter all match.
/// </summary>
public class TextureRequest
{
	public string contentId = "";
	public ObjectAssetIdentifier contentSelection = ObjectAssetIdentifier.SimpleCanonical;
	public Image2D.ImageTextureTypeEnum asTextureType = Image2D.ImageTextureTypeEnum.sRGBNotLinearLum_1;
	public TextureAssetHoloStreamComponent.ImageFilteringEnum filter;

	protected bool Equals(TextureRequest other)
	{
		return contentId == other.contentId && filter == other.filter && contentSelection == other.contentSelection && asTextureType == other.asTextureType;
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(null, obj)) return false;
		if (ReferenceEquals(this, obj)) return true;
		// Exact type comparison stops a subclass instance from equalling a base instance.
		if (obj.GetType() != this.GetType()) return false;
		return Equals((TextureRequest)obj);
	}

	public override int GetHashCode()
	{
		unchecked
		{
			// Fields are folded in with multiplier 397 inside unchecked, so overflow wraps instead
			// of throwing, and a null id contributes 0. The same four fields feed Equals, so equal
			// requests hash alike.
			var hashCode = (contentId != null ? contentId.GetHashCode() : 0);
			hashCode = (hashCode * 397) + filter.GetHashCode();
			hashCode = (hashCode * 397) + contentSelection.GetHashCode() + 17;
			hashCode = (hashCode * 397) + asTextureType.GetHashCode();
			return hashCode;
		}
	}
}

public class TextureContentStore : ProcessPipelineStore<TextureRequest, TextureLoader.TextureLoadedEntry>
{
	private readonly ServerContentCacheManager contentManager;
	
	public TextureContentStore(ProcessPipeline<TextureLoader.TextureLoadedEntry> pipeline, ServerContentCacheManager contentManager) : base(pipeline)
	{
		this.contentManager = contentManager;
		this.pipeline.BeginIssuing();
	}
	protected override ProgressStep DescribeTask(TextureRequest k, string providedDesc)
	{
		return new ProgressStep("Load Image Content", "Load Image Content " + k.contentId + ", for " + providedDesc);
	}

	public async Task FetchRawTextureData(TextureRequest k, IProcessFeedback pf, TextureAssetHoloStreamComponent texComponent)
	{
		// Subscribing by id yields the object's current category and asset table. Objects that are
		// neither image nor lighting fail fast with ArgumentException before any download.
		var indo = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(k.contentId);

		//Confirm content type is right
		if (indo.Category.Value != ObjectCategoryEnum.Image2d_2 && indo.Category.Value != ObjectCategoryEnum.Lighting_4)
			throw new ArgumentException($"Texture Content: Object {indo.GetDisplayName().Value}, {k.contentId}, is neither image nor lighting content, and is in fact '{indo.Category.Value}'.");

		await Singletons.Scheduler().ExecInWorkerThreadTask(async () =>
		{
			// This progress step claims the 0 to 0.6 span of the overall task.
			using (pf?.Progress.Push(new ProgressStep("Acquire Texture Data", "Acquire Texture Data source file for " + indo.GetDisplayName().Value, new Velletra.Base.Math.Span(0f, 0.6f)), 0, ""))
			{
				try
				{
					// Always looks up the asset with category Undefined_0 and null remaining
					// fields, not k.contentSelection. If the object has no such asset, the method
					// returns without setting ImageData.
					if (!indo.Assets.TryGetValue(new ObjectAssetIdentifier(ObjectAssetCategoryEnum.Undefined_0, null, null), out var asset))
						return;
    
					await contentManager.GetAndDecryptObject(indo.ToUoiDeprecateMe(), asset, async (uoi2, stream, len, pf2) =>
					{
						// GetBuffer exposes the MemoryStream's backing array rather than a trimmed
						// copy.
						var byt = (await stream.GetStreamAsMemoryStreamAsyncOfLength(len, pf)).GetBuffer();
						texComponent.ImageData = byt;
						return true;
					}, pf);
				}
				catch (OperationCanceledException _oce)
				{
					pf?.Messages?.DInfo($"Image {indo.Name} load was cancelled.");
					// Cancellation is logged and rethrown, so it is never retried.
					throw;
				}
				catch (Exception ex)
				{
					pf?.Messages?.DWarning($"Image {indo.Name} had an error while loading, will retry once...");
					// The retry looks the asset up again and repeats the whole download; a second
					// exception escapes to the caller.
					if (!indo.Assets.TryGetValue(new ObjectAssetIdentifier(ObjectAssetCategoryEnum.Undefined_0, null, null), out var asset))
						return;
    
					await contentManager.GetAndDecryptObject(indo.ToUoiDeprecateMe(), asset, async (uoi2, stream, len, pf2) =>
					{
						var byt = (await stream.GetStreamAsMemoryStreamAsyncOfLength(len, pf)).GetBuffer();
						texComponent.ImageData = byt;
						return true;
					}, pf);
				}
			}
		}, nameof(FetchRawTextureData));
    }
    
    protected override async Task<TextureLoader.TextureLoadedEntry> Process(TextureRequest k, IProcessFeedback pf)
    {
        var indo = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(k.contentId);

        //Confirm content type is right
        if (indo.Category.Value != ObjectCategoryEnum.Image2d_2 && indo.Category.Value != ObjectCategoryEnum.Lighting_4)
            throw new ArgumentException($"Texture Content: Object {indo.GetDisplayName().Value}, {k.contentId}, is neither image nor lighting content, and is in fact '{indo.Category.Value}'.");
        
        return await Singletons.Scheduler().ExecInWorkerThreadTask(async () =>
            {
                using (pf?.Progress.Push(new ProgressStep("Acquire Texture Data", "Acquire Texture Data source file for " + indo.GetDisplayName().Value, new Velletra.Base.Math.Span(0f, 0.6f)), 0, ""))
                {
                    try
                    {
                        // k.contentSelection, SimpleCanonical by default, chooses which asset to
                        // decode. A missing asset yields a null entry rather than an error.
                        if (!indo.Assets.TryGetValue(k.contentSelection, out var asset))
                            return null;
    
                        return await contentManager.GetAndDecryptObject(indo.ToUoiDeprecateMe(), asset, async (uoi2, stream, len, pf2) =>
                        {
                            // Download and decryption stay on the worker thread; only the
                            // conversion to a texture moves to the main thread.
                            return await Singletons.Scheduler().ExecInMainThreadTask(async () =>
                            {
                                var ext = indo.GetFilenameExtension().ToLowerInvariant();

                                //Hack - when it's /preview/, we need to override the filename extension, since the endpoint is stripping off the original extension.  Only applies to preview thumbnails
                                if (asset.assetCategory == ObjectAssetCategoryEnum.Preview_1 && ext.Contains("webp"))
                                    ext = ".png";
                                
                                var filt = k.filter;
                                // Linearity and compressibility come from the requested texture
                                // type, so the same content requested as linear and as sRGB
                                // produces two separate cached textures.
                                return await TextureLoader.ConvertImageStreamToTexture(stream, len, ext, indo.GetDisplayName().Value, false, filt, k.asTextureType.GetIsLinear(), k.asTextureType.GetCanCompress(), pf);
                            }, nameof(Process));
                        }, pf);
                    }
                    catch (OperationCanceledException _oce)
                    {
                        pf?.Messages?.DInfo($"Image {indo.Name} load was cancelled.");
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Same single retry as in FetchRawTextureData: one more full download and
                        // decode, with a second exception propagating to the pipeline.
                        pf?.Messages?.DWarning($"Image {indo.Name} had an error while loading, will retry once...");
                        if (!indo.Assets.TryGetValue(k.contentSelection, out var asset))
                            return null;
    
                        return await contentManager.GetAndDecryptObject(indo.ToUoiDeprecateMe(), asset, async (uoi2, stream, len, pf2) =>
                        {
                            return await Singletons.Scheduler().ExecInMainThreadTask(async () =>
                            {
                                var filt = k.filter;
                                var ext = indo.GetFilenameExtension().ToLowerInvariant();
                                
                                if (asset.assetCategory == ObjectAssetCategoryEnum.Preview_1 && ext.Contains("webp"))
                                    ext = ".png";
                                
                                return await TextureLoader.ConvertImageStreamToTexture(stream, len, ext, indo.GetDisplayName().Value, false, filt, k.asTextureType.GetIsLinear(), k.asTextureType.GetCanCompress(), pf);
                            }, nameof(Process));
                        }, pf);
                    }
                }
            }, nameof(Process));
	}
	
	/// <summary>
	/// Disposes the loaded entry when the store releases it.
	/// </summary>
	protected override void Release(TextureRequest k, TextureLoader.TextureLoadedEntry v)
	{
		v.Dispose();
	}
}
