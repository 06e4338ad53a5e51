using System.Threading.Tasks;
using Velletra.Base.ProcessSys;

namespace Velletra.Comm.Comm
{
    /// <summary>
    /// One prepared HTTP request. Options are set before one of the Run methods sends it; HTTP
    /// error codes come back in the response, connection failures as <see cref="NetworkRequestException"/>.
    /// </summary>
    public interface INetworkRequest
    {
        string Accept { get; set; }

        void AddHeader(string key, string value);

        Task<NetworkResponseCompleteString> RunAsyncString(IProcessFeedback pf = null);

        Task<NetworkResponseCompleteBinary> RunAsyncBinary(IProcessFeedback pf = null);

        /// <summary>Hands the body to <paramref name="streamoutFn"/> as soon as the headers arrive.</summary>
        Task<T> RunAsyncStream<T>(NetworkRequestTypes.ResponseStreamHandlerDelegate<T> streamoutFn, IProcessFeedback pf = null);
    }
}
