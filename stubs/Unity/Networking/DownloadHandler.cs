// Stand-in for UnityEngine.Networking.DownloadHandler: receives a UnityWebRequest's response body.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Base of the download handlers. The request hands over the body in chunks on its worker thread:
    /// the content length first (when the server sends one), then the data, then the end.
    /// </summary>
    public class DownloadHandler : IDisposable
    {
        private volatile bool complete;
        private volatile string failure;

        /// <summary>The body received so far, or null for handlers that keep none.</summary>
        public byte[] data
        {
            get { return GetData(); }
        }

        /// <summary>The body as UTF-8 text, or null.</summary>
        public string text
        {
            get { return GetText(); }
        }

        public bool isDone
        {
            get { return complete; }
        }

        /// <summary>Why the handler stopped taking data, or null.</summary>
        public string error
        {
            get { return failure; }
        }

        protected virtual byte[] GetData()
        {
            return null;
        }

        protected virtual string GetText()
        {
            byte[] bytes = GetData();
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        /// <summary>Takes one chunk; returning false aborts the download.</summary>
        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            return false;
        }

        protected virtual void ReceiveContentLengthHeader(ulong contentLength)
        {
        }

        protected virtual void CompleteContent()
        {
        }

        protected virtual float GetProgress()
        {
            return 0f;
        }

        internal float Progress
        {
            get { return GetProgress(); }
        }

        internal void OnContentLength(ulong contentLength)
        {
            ReceiveContentLengthHeader(contentLength);
        }

        internal bool OnData(byte[] chunk, int length)
        {
            if (ReceiveData(chunk, length))
            {
                return true;
            }
            failure = "Download handler refused the data";
            return false;
        }

        internal void OnComplete()
        {
            CompleteContent();
            complete = true;
        }

        public virtual void Dispose()
        {
        }
    }
}
