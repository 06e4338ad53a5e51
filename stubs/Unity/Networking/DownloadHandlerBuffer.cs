// Stand-in for UnityEngine.Networking.DownloadHandlerBuffer: keeps the whole response body in memory.
using System.IO;

namespace UnityEngine.Networking
{
    /// <summary>Collects the response body; data and text return what has arrived.</summary>
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        private readonly MemoryStream buffer = new MemoryStream();
        private ulong expected;

        protected override byte[] GetData()
        {
            lock (buffer)
            {
                return buffer.ToArray();
            }
        }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            lock (buffer)
            {
                buffer.Write(data, 0, dataLength);
            }
            return true;
        }

        protected override void ReceiveContentLengthHeader(ulong contentLength)
        {
            expected = contentLength;
        }

        protected override float GetProgress()
        {
            if (isDone)
            {
                return 1f;
            }
            lock (buffer)
            {
                return expected > 0 ? (float)buffer.Length / expected : 0f;
            }
        }

        public override void Dispose()
        {
            buffer.Dispose();
        }
    }
}
