using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;

namespace Velletra.Base.Serialization
{
    /// <summary>
    /// Reading whole streams into memory, with progress and cancellation.
    /// </summary>
    public static class StreamExtensions
    {
        const int ChunkSize = 81920;

        /// <summary>
        /// The file's bytes in a memory stream whose buffer is exposed (GetBuffer), or null when
        /// the file cannot be read.
        /// </summary>
        public static MemoryStream FileToBytes(string path)
        {
            try
            {
                var bytes = File.ReadAllBytes(path);
                return new MemoryStream(bytes, 0, bytes.Length, false, true);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads <paramref name="length"/> bytes from the stream's current position; throws
        /// <see cref="EndOfStreamException"/> when it ends sooner.
        /// </summary>
        public static byte[] GetStreamByteBuffer(this Stream stream, long length)
        {
            var buffer = new byte[length];
            var read = 0;
            while (read < length)
            {
                var n = stream.Read(buffer, read, (int)System.Math.Min(ChunkSize, length - read));
                if (n <= 0)
                    throw new EndOfStreamException($"Stream ended after {read} of {length} bytes");
                read += n;
            }
            return buffer;
        }

        /// <summary>As <see cref="GetStreamByteBuffer"/>, asynchronously, reporting progress and honouring cancellation through <paramref name="pf"/>.</summary>
        public static async Task<byte[]> GetStreamByteBufferAsync(this Stream stream, long length, IProcessFeedback pf = null)
        {
            var ms = await GetStreamAsMemoryStreamAsyncOfLength(stream, length, pf).ConfigureAwait(false);
            var buffer = ms.GetBuffer();
            return buffer.Length == ms.Length ? buffer : ms.ToArray();
        }

        /// <summary>
        /// Copies the rest of the stream into a memory stream (positioned at 0); progress is
        /// reported when the stream's length is known.
        /// </summary>
        public static Task<MemoryStream> GetStreamAsMemoryStreamAsync(this Stream stream, IProcessFeedback pf = null)
        {
            long length = -1;
            try
            {
                if (stream.CanSeek)
                    length = stream.Length - stream.Position;
            }
            catch (NotSupportedException)
            {
            }
            return ReadToMemory(stream, length, false, pf);
        }

        /// <summary>
        /// Copies <paramref name="length"/> bytes into a memory stream (positioned at 0) of exactly
        /// that capacity; throws <see cref="EndOfStreamException"/> when the stream ends sooner.
        /// </summary>
        public static Task<MemoryStream> GetStreamAsMemoryStreamAsyncOfLength(this Stream stream, long length, IProcessFeedback pf = null) =>
            ReadToMemory(stream, length, true, pf);

        static async Task<MemoryStream> ReadToMemory(Stream stream, long length, bool exact, IProcessFeedback pf)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            var token = pf?.CancelToken ?? CancellationToken.None;
            var ms = length >= 0 ? new MemoryStream((int)length) : new MemoryStream();
            var chunk = new byte[ChunkSize];
            long total = 0;
            while (!exact || total < length)
            {
                var want = exact ? (int)System.Math.Min(ChunkSize, length - total) : ChunkSize;
                var n = await stream.ReadAsync(chunk, 0, want, token).ConfigureAwait(false);
                if (n <= 0)
                {
                    if (exact)
                        throw new EndOfStreamException($"Stream ended after {total} of {length} bytes");
                    break;
                }
                ms.Write(chunk, 0, n);
                total += n;
                if (length > 0)
                    pf?.Progress?.UpdateCurrentStep((float)total / length);
            }
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Copies the stream into <paramref name="destination"/> until it ends or
        /// <paramref name="maxLength"/> bytes are copied, reporting progress against maxLength and
        /// honouring cancellation through <paramref name="pf"/>. Returns the bytes copied.
        /// </summary>
        public static async Task<long> StreamToStreamAsyncWithMaxLength(this Stream stream, Stream destination, long maxLength, IProcessFeedback pf = null)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            var token = pf?.CancelToken ?? CancellationToken.None;
            var chunk = new byte[ChunkSize];
            long total = 0;
            while (total < maxLength)
            {
                var n = await stream.ReadAsync(chunk, 0, (int)System.Math.Min(ChunkSize, maxLength - total), token).ConfigureAwait(false);
                if (n <= 0)
                    break;
                await destination.WriteAsync(chunk, 0, n, token).ConfigureAwait(false);
                total += n;
                pf?.Progress?.UpdateCurrentStep((float)total / maxLength);
            }
            return total;
        }

        /// <summary>The rest of the stream read as UTF-8 text (null for a null stream).</summary>
        public static string StreamToUTF8String(this Stream stream)
        {
            if (stream == null)
                return null;
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
                return reader.ReadToEnd();
        }
    }
}
