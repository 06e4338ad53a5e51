using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;

namespace Velletra.Comm.Comm
{
    /// <summary>
    /// One request sent with <see cref="HttpClient"/>. The message is built fresh for every attempt;
    /// connection errors are retried with a linearly growing pause, HTTP errors are returned.
    /// </summary>
    public class FrameworkNetworkRequest : INetworkRequest
    {
        private readonly HttpMethod method;
        private readonly Func<HttpContent> body;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private int? timeout;
        private bool allowAutoRedirect = true;

        public FrameworkNetworkRequest(HttpMethod method, Uri uri, Func<HttpContent> body, int retriesAllowed)
        {
            this.method = method;
            this.body = body;
            Uri = uri;
            RetryCountAllowed = retriesAllowed;
        }

        public Uri Uri { get; set; }
        public int RetryCountAllowed { get; }
        public string Accept { get; set; }
        public string UserAgent { get; set; }

        public void AddHeader(string key, string value)
        {
            if (headers.Any(h => h.Key == key))
                throw new ArgumentException($"Header '{key}' added twice.");
            headers.Add(new KeyValuePair<string, string>(key, value));
        }

        private HttpRequestMessage Build()
        {
            var msg = new HttpRequestMessage(method, Uri) { Content = body?.Invoke() };
            if (Accept != null)
                msg.Headers.TryAddWithoutValidation("Accept", Accept);
            if (UserAgent != null)
                msg.Headers.TryAddWithoutValidation("User-Agent", UserAgent);
            foreach (var h in headers)
            {
                if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return msg;
        }

        /// <summary>Sends, retrying connection errors; the caller owns the response.</summary>
        private async Task<HttpResponseMessage> Send(HttpCompletionOption option, IProcessFeedback pf)
        {
            for (int run = 0; ; run++)
            {
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(pf?.CancelToken ?? CancellationToken.None))
                {
                    if (timeout != null && timeout.Value > 0)
                        cts.CancelAfter(TimeSpan.FromSeconds(timeout.Value));
                    try
                    {
                        using (var msg = Build())
                            return await FrameworkNetworkRequestImplementation.Client(allowAutoRedirect).SendAsync(msg, option, cts.Token);
                    }
                    catch (Exception e) when (e is HttpRequestException || (e is OperationCanceledException && !(pf?.CancelToken.IsCancellationRequested ?? false)))
                    {
                        if (run >= RetryCountAllowed)
                            throw new NetworkRequestException(e.Message, e);
                        pf?.Messages?.Warning($"Request @{Uri} restarting due to network error: {e.Message}");
                        await Task.Delay((1 + run) * 1000);
                    }
                }
            }
        }

        public async Task<NetworkResponseCompleteString> RunAsyncString(IProcessFeedback pf = null)
        {
            using (var resp = await Send(HttpCompletionOption.ResponseContentRead, pf))
            {
                if (resp.Content.Headers.ContentType?.MediaType == "application/octet-stream")
                    throw new NetworkRequestException("Yield provided binary but no binary handler was provided to the network request. Binary/String mismatch?");
                return new NetworkResponseCompleteString { code = (int)resp.StatusCode, @yield = await resp.Content.ReadAsStringAsync() };
            }
        }

        public async Task<NetworkResponseCompleteBinary> RunAsyncBinary(IProcessFeedback pf = null)
        {
            using (var resp = await Send(HttpCompletionOption.ResponseContentRead, pf))
            {
                return new NetworkResponseCompleteBinary
                {
                    code = (int)resp.StatusCode,
                    contenttype = resp.Content.Headers.ContentType?.ToString(),
                    @yield = new MemoryStream(await resp.Content.ReadAsByteArrayAsync()),
                };
            }
        }

        public async Task<T> RunAsyncStream<T>(NetworkRequestTypes.ResponseStreamHandlerDelegate<T> streamoutFn, IProcessFeedback pf = null)
        {
            using (var resp = await Send(HttpCompletionOption.ResponseHeadersRead, pf))
            using (var data = await resp.Content.ReadAsStreamAsync())
            {
                return await streamoutFn(new NetworkResponseStream
                {
                    Code = (int)resp.StatusCode,
                    Data = data,
                    ContentLength = resp.Content.Headers.ContentLength ?? -1,
                    ContentType = resp.Content.Headers.ContentType?.MediaType,
                });
            }
        }
    }
}
