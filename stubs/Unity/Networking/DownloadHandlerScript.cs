// Stand-in for UnityEngine.Networking.DownloadHandlerScript: a download handler whose subclass takes the body
// chunk by chunk (ReceiveContentLengthHeader, ReceiveData, CompleteContent).
namespace UnityEngine.Networking
{
    /// <summary>Base for script download handlers; the subclass decides what to do with each chunk.</summary>
    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript()
        {
        }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            return true;
        }
    }
}
