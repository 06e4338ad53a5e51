using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace Velletra.Comm.Comm
{
    /// <summary>
    /// The .NET <see cref="HttpClient"/> way of making requests. As with the Unity variant, only
    /// GET requests are retried on connection errors.
    /// </summary>
    public class FrameworkNetworkRequestImplementation : INetworkRequestImplementation
    {
        private static readonly HttpClient redirecting = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true, MaxAutomaticRedirections = 16 }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private static readonly HttpClient direct = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        internal static HttpClient Client(bool redirect) => redirect ? redirecting : direct;

        private static INetworkRequest Make(HttpMethod method, Uri uri, Func<HttpContent> body, int retries = 0)
        {
            return new FrameworkNetworkRequest(method, uri, body, retries);
        }

        private static Func<HttpContent> Text(string body, string contentType)
        {
            return () =>
            {
                var content = new StringContent(body ?? "", Encoding.UTF8);
                content.Headers.Remove("Content-Type");
                content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/json; charset=utf-8");
                return content;
            };
        }

        private static Func<HttpContent> Binary(Stream body)
        {
            return () =>
            {
                body.Seek(0, SeekOrigin.Begin);
                var ms = new MemoryStream();
                body.CopyTo(ms);
                var content = new ByteArrayContent(ms.ToArray());
                content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");
                return content;
            };
        }

        public INetworkRequest Get(Uri uri) => Make(HttpMethod.Get, uri, null, 4);
        public INetworkRequest Post(Uri uri, string body, string contentType) => Make(HttpMethod.Post, uri, Text(body, contentType));
        public INetworkRequest Post(Uri uri, Stream binaryBody) => Make(HttpMethod.Post, uri, Binary(binaryBody));
        public INetworkRequest Put(Uri uri, string body, string contentType) => Make(HttpMethod.Put, uri, Text(body, contentType));
        public INetworkRequest Patch(Uri uri, string body, string contentType) => Make(HttpMethod.Patch, uri, Text(body, contentType));
        public INetworkRequest Delete(Uri uri) => Make(HttpMethod.Delete, uri, null);
        public INetworkRequest Delete(Uri uri, string body, string contentType) => Make(HttpMethod.Delete, uri, Text(body, contentType));
    }
}
