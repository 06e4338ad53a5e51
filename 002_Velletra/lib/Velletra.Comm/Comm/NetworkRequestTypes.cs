using System.Threading.Tasks;

namespace Velletra.Comm.Comm
{
    public static class NetworkRequestTypes
    {
        /// <summary>Reads a streamed response and makes the request's result from it.</summary>
        public delegate Task<T> ResponseStreamHandlerDelegate<T>(NetworkResponseStream response);
    }
}
