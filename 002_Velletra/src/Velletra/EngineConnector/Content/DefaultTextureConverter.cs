/*
 * Collects the stream's bytes on a worker thread, then decodes them on the main thread into a new
 * Texture2D, applying the JPEG orientation when asked. A failed decode destroys the texture and
 * throws.
 */
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Velletra.Base.ProcessSys;

namespace Velletra.EngineConnector.Content
{
    /// <summary>
    /// Reads the image bytes on a worker thread and decodes them with Texture2D.LoadImage on the
    /// main thread; a JPEG's EXIF orientation is applied when asked.
    /// </summary>
    public class DefaultTextureConverter : ITextureConverter
    {
        public async Task<Texture> ConvertTextureFromData(string extension, string name, Stream data, long dataLength, FilterMode filter,
            IUnityScheduler sched, bool isLinear, bool compress, bool checkRotationMetadata, IProcessFeedback pf = null)
        {
            var bytes = await sched.ExecInWorkerThreadTask(async () =>
            {
                // A MemoryStream at its start that holds exactly the expected length is copied
                // whole, with no reading loop.
                if (data is MemoryStream ms && ms.Position == 0 && (dataLength <= 0 || ms.Length == dataLength))
                    return ms.ToArray();
                var buf = new MemoryStream();
                var chunk = new byte[81920];
                // A length of 0 or less means reading to the end of the stream.
                long left = dataLength > 0 ? dataLength : long.MaxValue;
                int n;
                // Each read asks for no more than remains: 100 000 bytes are read as 81 920 and
                // then 18 080.
                while (left > 0 && (n = await data.ReadAsync(chunk, 0, (int)System.Math.Min(chunk.Length, left))) > 0)
                {
                    buf.Write(chunk, 0, n);
                    left -= n;
                }
                return buf.ToArray();
            }, "ReadTextureData");
            // Cancellation is checked between reading and decoding, and only when feedback is
            // given.
            pf?.CancelToken.ThrowIfCancellationRequested();

            return await sched.ExecInMainThreadTask<Texture>(() =>
            {
                // LoadImage resizes the 2×2 texture; mipmaps are made only for trilinear
                // filtering.
                var tex = new Texture2D(2, 2, TextureFormat.RGBA32, filter == FilterMode.Trilinear, isLinear) { name = name };
                if (!tex.LoadImage(bytes))
                {
                    Object.Destroy(tex);
                    throw new InvalidDataException($"Texture '{name}' ({extension}) could not be decoded.");
                }
                tex.filterMode = filter;
                if (checkRotationMetadata)
                    tex = ExifOrientation.Apply(tex, ExifOrientation.Read(bytes));
                return tex;
            }, "ConvertTextureFromData");
        }
    }
}
