// Stand-in for UnityEngine.Networking.UploadHandler and UploadHandlerRaw: the request body of a UnityWebRequest.
using System;

namespace UnityEngine.Networking
{
    /// <summary>The body a request sends and its content type.</summary>
    public class UploadHandler : IDisposable
    {
        internal UploadHandler()
        {
        }

        /// <summary>The bytes to send, or null.</summary>
        public byte[] data { get; protected set; }

        /// <summary>The Content-Type sent with the body; application/octet-stream unless set.</summary>
        public string contentType { get; set; } = "application/octet-stream";

        public virtual void Dispose()
        {
        }
    }

    /// <summary>Sends a byte array as the request body.</summary>
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
