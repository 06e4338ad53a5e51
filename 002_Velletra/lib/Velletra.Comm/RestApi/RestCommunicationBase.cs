/*
 * Builds each REST request in the same steps. A subclass gives a relative path, U resolves it
 * through the endpoint, and a verb helper makes the request with a JSON or stream body. Run adds
 * the shared headers through Prepare, sends the request, throws on status 400 or above, and
 * deserializes the reply.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Velletra.Base.ProcessSys;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// What every REST client shares: JSON bodies, the authorization and customer headers, and
    /// turning a refusal (status 400 and up) into a thrown <see cref="ErrorInfo"/>.
    /// </summary>
    public abstract class RestCommunicationBase
    {
        /// <summary>
        /// Null fields are left out when writing JSON and skipped when reading it, so unset request
        /// fields never reach the server.
        /// </summary>
        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        protected readonly RestApiEndpoint endpoint;
        protected readonly INetworkRequestImplementation network;

        protected RestCommunicationBase(RestApiEndpoint endpoint, INetworkRequestImplementation network)
        {
            this.endpoint = endpoint;
            this.network = network;
        }

        public static string ToJson(object o) => JsonConvert.SerializeObject(o, JsonSettings);

        protected Uri U(string path) => endpoint.ApiUri(path);

        /// <summary>
        /// Null becomes an empty string, so a missing query value goes out as, say, name= ; "a b"
        /// becomes a%20b.
        /// </summary>
        protected static string E(string s) => Uri.EscapeDataString(s ?? "");

        /// <summary>
        /// RunText calls this for every request, so all verb helpers send the same headers.
        /// </summary>
        protected INetworkRequest Prepare(INetworkRequest req)
        {
            req.Accept = "application/json";
            if (endpoint.AuthorizationToken != null)
                req.AddHeader("Authorization", "Bearer " + endpoint.AuthorizationToken);
            if (!string.IsNullOrEmpty(endpoint.CustomerSubDomain))
                req.AddHeader("X-Customer-Domain", endpoint.CustomerSubDomain);
            return req;
        }

        /// <summary>Throws the server's <see cref="ErrorInfo"/> for a refused request.</summary>
        public static void ThrowIfError(int code, string body)
        {
            if (code < 400)
                return;
            ErrorInfo err = null;
            // A body that is not JSON throws a JsonException, which is swallowed so the raw text
            // still becomes the message below.
            try
            {
                err = string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<ErrorInfo>(body);
            }
            catch (JsonException)
            {
            }
            // Example: status 502 with body "Bad Gateway" throws an ErrorInfo with that message
            // and status 502. A parsed error keeps its fields but takes the real status.
            err = err ?? new ErrorInfo { message = body };
            err.status = code;
            throw err;
        }

        protected async Task<string> RunText(INetworkRequest req, IProcessFeedback pf = null)
        {
            var res = await Prepare(req).RunAsyncString(pf);
            ThrowIfError(res.code, res.@yield);
            return res.@yield;
        }

        protected async Task<T> Run<T>(INetworkRequest req, IProcessFeedback pf = null)
        {
            var text = await RunText(req, pf);
            // An empty reply yields default(T), so callers of bodiless endpoints get null.
            return string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<T>(text, JsonSettings);
        }

        protected Task<T> GetJson<T>(string path, IProcessFeedback pf = null) => Run<T>(network.Get(U(path)), pf);
        /// <summary>
        /// A null body is sent as "{}"; DeleteJson instead uses the bodiless request when it has no
        /// body.
        /// </summary>
        protected Task<T> PostJson<T>(string path, object body, IProcessFeedback pf = null) => Run<T>(network.Post(U(path), ToJson(body ?? new object()), null), pf);
        protected Task<T> PutJson<T>(string path, object body) => Run<T>(network.Put(U(path), ToJson(body ?? new object()), null));
        protected Task<T> PatchJson<T>(string path, object body) => Run<T>(network.Patch(U(path), ToJson(body ?? new object()), null));
        protected Task<T> DeleteJson<T>(string path, object body = null) => Run<T>(body == null ? network.Delete(U(path)) : network.Delete(U(path), ToJson(body), null));
        protected Task<T> PostBinary<T>(string path, Stream data, IProcessFeedback pf = null) => Run<T>(network.Post(U(path), data), pf);
    }
}
