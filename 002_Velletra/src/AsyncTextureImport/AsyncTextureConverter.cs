/*
 * Turns an image stream into a Unity texture: the stream is first read into memory, then the
 * asynchronous image loader decodes it, builds mipmaps and uploads it to the GPU on the main
 * thread. Progress is reported as two steps, reading from 0 to 0.2 and building from 0.2 to 1. If
 * that path throws, the same in-memory bytes go to the default converter, and if that fails too
 * the result is null. ExtensionToFormat maps file extensions to FreeImage formats.
 */
using AsyncImageLoader;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Scheduler;
using Velletra.Base.Serialization;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

using Object = UnityEngine.Object;

namespace AsyncTextureImport
{
    public class AsyncTextureConverter : ITextureConverter
    {
        DefaultTextureConverter def;
        /// <summary>
        /// Created on first access, so the fallback converter exists only once some load has needed
        /// it.
        /// </summary>
        public DefaultTextureConverter DefaultConverter => def ?? (def = new DefaultTextureConverter());

        public async Task<Texture> ConvertTextureFromData(string extension,
            string name,
            Stream data,
            long dataLength,
            FilterMode filter,
            IUnityScheduler sched,
            bool isLinear,
            bool compress,
            bool checkRotationMetadata,
            IProcessFeedback pf = null)
        {
            // Declared outside the try so the fallback can reuse the buffered bytes after the
            // source stream has been read.
            MemoryStream buf;
            using (pf?.Progress?.Push(new ProgressStep("Read Image Bytes", "Reading texture stream to bytes", new Velletra.Base.Math.Span(0.0f, 0.2f))))
            {
                buf = await data.GetStreamAsMemoryStreamAsyncOfLength(dataLength, pf);
            }

            try
            {
                return await sched.ExecInMainThreadTask(async () =>
                {
                    using var customProgress = pf?.Progress?.Push(new ProgressStep("Construct Texture from Image", "Image parsing, mipmap construction, gpu upload", new Velletra.Base.Math.Span(0.2f, 1f)));

                    // Mipmaps are generated only for trilinear filtering. Any extension containing
                    // "exr" in any case, such as ".EXR", selects FIF_EXR, and every other
                    // extension passes FIF_UNKNOWN.
                    var tex = await AsyncImageLoader.AsyncImageLoader.CreateFromImageAsync(buf.GetBuffer(), new LoaderSettings()
                    {
                        autoMipmapCount = true,
                        linear = isLinear,
                        generateMipmap = filter == FilterMode.Trilinear,
                        markNonReadable = true,
                        compress = compress,
                        format = extension.ToLowerInvariant().Contains("exr") ? FreeImage.Format.FIF_EXR : FreeImage.Format.FIF_UNKNOWN,
                    });

                    // Moves the continuation back to the scheduler thread before the texture is
                    // returned.
                    await sched.BaseScheduler.ToSchedulerThread();
                    return tex;

                }, "ConvertTextureFromData");
            }
            catch (Exception e)
            {
                DebugOutput.Info($"Texture '{name}': Error in async texture load. Defaulting to standard texture load");

                try
                {
                    // The fallback gets no feedback object, so it reports no progress.
                    return await DefaultConverter.ConvertTextureFromData(extension, name, buf, dataLength, filter, sched, isLinear, compress, checkRotationMetadata, null);
                }
                catch (Exception e1)
                {
                    DebugOutput.Info($"Texture '{name}': Standard texture load also failed. Yielding null texture. Error is {e1}");

                    return null;
                }
            }
        }

        FreeImage.Format ExtensionToFormat(string extension)
        {
            // Null, empty or whitespace input yields FIF_UNKNOWN.
            if (string.IsNullOrWhiteSpace(extension))
            {
                return FreeImage.Format.FIF_UNKNOWN;
            }

            var ext = extension.ToLowerInvariant();
            // Drops a leading dot so that ".png" and "png" match alike.
            if (ext.StartsWith("."))
            {
                ext = ext.Substring(1);
            }

            // Matching is by prefix, so for example "pngx" still maps to FIF_PNG.
            if (ext.StartsWith("exr"))
            {
                return FreeImage.Format.FIF_EXR;
            }

            if (ext.StartsWith("jpg") || ext.StartsWith("jpeg"))
            {
                return FreeImage.Format.FIF_JPEG;
            }

            if (ext.StartsWith("png"))
            {
                return FreeImage.Format.FIF_PNG;
            }

            if (ext.StartsWith("hdr"))
            {
                return FreeImage.Format.FIF_HDR;
            }

            if (ext.StartsWith("bmp"))
            {
                return FreeImage.Format.FIF_BMP;
            }

            if (ext.StartsWith("dds"))
            {
                return FreeImage.Format.FIF_DDS;
            }

            if (ext.StartsWith("webp"))
            {
                return FreeImage.Format.FIF_WEBP;
            }

            // Any extension with no matching prefix falls through to FIF_UNKNOWN.
            return FreeImage.Format.FIF_UNKNOWN;
        }
    }
}
