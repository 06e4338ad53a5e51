// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: what SendWebRequest returns and coroutines yield on.
namespace UnityEngine.Networking
{
    /// <summary>The running request as an AsyncOperation: done when the request is.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }
    }
}
