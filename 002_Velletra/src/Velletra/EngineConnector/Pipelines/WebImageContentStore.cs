/*
 * Loads images keyed by URL string through a process pipeline, returning texture entries that are
 * disposed on release. Process parses the key as a Uri. Local files are read and converted on the
 * main thread. Other URLs are downloaded and converted once the response's content type or the URL
 * gives a file extension. Cancellation yields null, and any other failure logs an error and
 * substitutes a grey placeholder texture.
 */
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Serialization;
using Velletra.Comm.Comm;
using Velletra.Holo.HoloComponents;
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Velletra.EngineConnector.Pipelines
{
	public class WebImageContentStore : ProcessPipelineStore<string, TextureLoader.TextureLoadedEntry>
	{
		private INetworkRequestImplementation nri;

		public WebImageContentStore(ProcessPipeline<TextureLoader.TextureLoadedEntry> pipeline, INetworkRequestImplementation nri) : base(pipeline)
		{
			this.nri = nri;

			// nri is assigned before the pipeline starts issuing work, because every download uses
			// it.
			pipeline.BeginIssuing();
		}

		protected override ProgressStep DescribeTask(string k, string providedDescription) => new ProgressStep("Load Image", "Loading Image " + k + ": " + providedDescription);

		protected override async Task<TextureLoader.TextureLoadedEntry> Process(string k, IProcessFeedback pf)
		{
			try
			{
				// A key that is not an absolute URI throws here and ends up with the placeholder
				// below.
				Uri u = new Uri(k);

				// File loads go through the scheduler's main-thread task, since Unity texture APIs
				// must be called from the main thread.
				if (u.IsFile)
					return await Singletons.Scheduler().ExecInMainThreadTask(() => DoLocalFileTexture(u.LocalPath, pf));
				else
					return await DoDownloadedTexture(k, pf);
			}
			catch (OperationCanceledException) { return null; }
			catch (Exception e)
			{
				try
				{
					pf?.Messages?.Error("Failed to fetch image '" + k + "' (using default)", e);
					// The fallback is Unity's shared grey texture, flagged doNotDestroy so the
					// entry does not own it; a cancellation during this step still returns null.
					return await Singletons.Scheduler().ExecInMainThreadTask(() =>
						new TextureLoader.TextureLoadedEntry { texture = Texture2D.grayTexture, doNotDestroy = true });
				}
				catch (OperationCanceledException) { return null; }
			}
		}

		private async Task<TextureLoader.TextureLoadedEntry> DoLocalFileTexture(string path, IProcessFeedback pf)
		{
			using (var strm = File.OpenRead(path))
			{
				return await TextureLoader.ConvertImageStreamToTexture(strm, strm.Length, Path.GetExtension(path), Path.GetFileNameWithoutExtension(path), true, TextureAssetHoloStreamComponent.ImageFilteringEnum.Default, false, true);
			}
		}

		private async Task<TextureLoader.TextureLoadedEntry> DoDownloadedTexture(string k, IProcessFeedback pf)
		{
			// The pushed progress step is disposed when the using block ends, after the download
			// completes or fails.
			using (pf?.Progress?.Push(new ProgressStep("Fetch Image", "Acquire image data"), 0f))
			{
				return await Comm.Comm.RestApi.Downloader.DoDownloadToProcess(nri, k, async (nrs, pf2) =>
				{
					// Status codes of 400 and above are logged together with the response body,
					// and the result is a null entry.
					if (nrs.Code > 399)
					{
						pf2?.Messages?.Info(string.Format("Image at url {0} yielded an error code '{1}' and will not be loaded, error follows:\n {2}", k, nrs.Code, nrs.Data.StreamToUTF8String()));
						return null;
					}

					string extension = null;

					switch (nrs.ContentType)
					{
						case "image/bmp":
							extension = ".bmp";
							break;

						case "image/gif":
							extension = ".gif";
							break;

						case "image/jpeg":
							extension = ".jpg";
							break;

						case "image/png":
							extension = ".png";
							break;

						case "image/webp":
							extension = ".webp";
							break;

						// For example, a response with an unlisted content type for a key ending
						// in 'photo.JPG' uses '.jpg'.
						default:
							// If we can't get a content type attempt to use
							// what may be the extension on the file name.
							extension = System.IO.Path.GetExtension(k).ToLowerInvariant();

							// If we still don't have one set it to .png
							// for backwards compatability since we originally
							// always received pngs.
							if (string.IsNullOrWhiteSpace(extension))
							{
								extension = ".png";
							}

							break;
					}

					if (string.IsNullOrEmpty(extension))
					{
						DebugOutput.Info($"Image at url {k} with ContentType {nrs.ContentType} has no extension and cannot therefore be loaded.");
						return null;
					}

					return await TextureLoader.ConvertImageStreamToTexture(nrs.Data, nrs.ContentLength, extension, Path.GetFileNameWithoutExtension(k), true);
				}, pf);
			}
		}

		/// <summary>
		/// Null entries, from cancellation or error responses, are accepted here.
		/// </summary>
		protected override void Release(string k, TextureLoader.TextureLoadedEntry v) => v?.Dispose();
	}
}
