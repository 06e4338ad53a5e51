using System;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>Fetches a URL and hands the streamed response to a processing function.</summary>
    public static class Downloader
    {
        public delegate Task<T> ProcessDownloadDelegate<T>(NetworkResponseStream response, IProcessFeedback pf);

        /// <summary>GETs <paramref name="url"/> and returns what <paramref name="handler"/> makes of the response.</summary>
        public static Task<T> DoDownloadToProcess<T>(INetworkRequestImplementation network, string url, ProcessDownloadDelegate<T> handler, IProcessFeedback pf = null)
        {
            var req = network.Get(new Uri(url));
            return req.RunAsyncStream(nrs => handler(nrs, pf), pf);
        }
    }
}
