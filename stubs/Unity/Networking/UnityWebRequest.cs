// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient. The call runs on a worker
// thread; the request's state (isDone, result, responseCode, error) flips when the call completes, so polling
// sees it, and the operation's completed event is raised on the thread that sent the request (the main thread).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>One HTTP request. Build it, optionally set handlers and headers, then SendWebRequest once.</summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbDELETE = "DELETE";

        /// <summary>One client per redirect limit; each keeps its connections open for reuse.</summary>
        private static readonly Dictionary<int, HttpClient> Clients = new Dictionary<int, HttpClient>();

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private UnityWebRequestAsyncOperation operation;
        private volatile bool done;
        private volatile bool sent;
        private volatile bool bodySent;
        private volatile bool aborted;
        private volatile int state = (int)Result.InProgress;
        private long status;
        private string failure;

        /// <summary>Outcome of a finished request.</summary>
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4,
        }

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(Uri uri, string method) : this(uri.AbsoluteUri, method)
        {
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        /// <summary>
        /// The url, method and both handler setters here accept new values even after
        /// SendWebRequest; Unity throws InvalidOperationException once the request has been sent,
        /// and this stub checks that only in SetRequestHeader.
        /// </summary>
        public string url { get; set; }

        public string method { get; set; } = kHttpVerbGET;

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        /// <summary>Seconds before the request is aborted as a connection error; 0 means no limit.</summary>
        public int timeout { get; set; }

        /// <summary>Redirects followed before failing; 0 follows none.</summary>
        public int redirectLimit { get; set; } = 32;

        public bool disposeDownloadHandlerOnDispose { get; set; } = true;

        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public bool isDone
        {
            get { return done; }
        }

        public Result result
        {
            get { return (Result)state; }
        }

        /// <summary>The HTTP status code, or 0 when no response arrived.</summary>
        public long responseCode
        {
            get { return Interlocked.Read(ref status); }
        }

        /// <summary>Why the request failed, or null on success.</summary>
        public string error
        {
            get { return Volatile.Read(ref failure); }
        }

        public float downloadProgress
        {
            get
            {
                if (done)
                {
                    return 1f;
                }
                return downloadHandler == null ? 0f : downloadHandler.Progress;
            }
        }

        /// <summary>
        /// Only 0 or 1 here: the value stays at 0 while the body is being uploaded and jumps to 1
        /// once response headers arrive or the request ends. Unity reports the fraction of the body
        /// sent so far.
        /// </summary>
        public float uploadProgress
        {
            get { return bodySent || done ? 1f : 0f; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Get(Uri uri)
        {
            return Get(uri.AbsoluteUri);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Delete(Uri uri)
        {
            return Delete(uri.AbsoluteUri);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(Uri uri, byte[] bodyData)
        {
            return Put(uri.AbsoluteUri, bodyData);
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? string.Empty));
        }

        public static UnityWebRequest Put(Uri uri, string bodyData)
        {
            return Put(uri.AbsoluteUri, bodyData);
        }

        /// <summary>A POST of an already url-encoded form.</summary>
        public static UnityWebRequest PostWwwForm(string uri, string form)
        {
            byte[] body = string.IsNullOrEmpty(form) ? null : Encoding.UTF8.GetBytes(form);
            UploadHandlerRaw upload = new UploadHandlerRaw(body);
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest PostWwwForm(Uri uri, string form)
        {
            return PostWwwForm(uri.AbsoluteUri, form);
        }

        public void SetRequestHeader(string name, string value)
        {
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
            }
            // Only the name is checked here. Unity also throws ArgumentException for a null value
            // and rejects header names it does not allow, so this stub stores values that Unity
            // would refuse.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Cannot set a request header with a null or empty name");
            }
            requestHeaders[name] = value;
        }

        /// <summary>A response header (case-insensitive), or null.</summary>
        public string GetResponseHeader(string name)
        {
            lock (responseHeaders)
            {
                string value;
                return responseHeaders.TryGetValue(name, out value) ? value : null;
            }
        }

        /// <summary>Starts the request; it can be sent only once.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            }
            sent = true;
            operation = new UnityWebRequestAsyncOperation(this);
            SynchronizationContext context = SynchronizationContext.Current;
            Task.Run(() => RunAsync(context));
            return operation;
        }

        /// <summary>Stops a request in flight; it finishes as a connection error.</summary>
        public void Abort()
        {
            if (!done)
            {
                aborted = true;
                cancel.Cancel();
            }
        }

        private static HttpClient ClientFor(int redirects)
        {
            lock (Clients)
            {
                HttpClient client;
                if (!Clients.TryGetValue(redirects, out client))
                {
                    // Any limit of 0 or below turns redirects off. That includes -1, which Unity
                    // treats as no redirect limit at all.
                    HttpClientHandler handler = new HttpClientHandler { AllowAutoRedirect = redirects > 0, UseCookies = false };
                    if (redirects > 0)
                    {
                        handler.MaxAutomaticRedirections = redirects;
                    }
                    client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
                    Clients[redirects] = client;
                }
                return client;
            }
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null && uploadHandler.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            foreach (KeyValuePair<string, string> header in requestHeaders)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        private async Task RunAsync(SynchronizationContext context)
        {
            Result outcome;
            try
            {
                if (timeout > 0)
                {
                    cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                }
                using (HttpRequestMessage message = BuildMessage())
                using (HttpResponseMessage response = await ClientFor(redirectLimit).SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    bodySent = true;
                    lock (responseHeaders)
                    {
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                        {
                            responseHeaders[header.Key] = string.Join(", ", header.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                        {
                            responseHeaders[header.Key] = string.Join(", ", header.Value);
                        }
                    }
                    Interlocked.Exchange(ref status, (long)response.StatusCode);
                    outcome = await ReadBodyAsync(response) ? Result.Success : Result.DataProcessingError;
                    if (outcome == Result.DataProcessingError)
                    {
                        Volatile.Write(ref failure, downloadHandler.error ?? "Download handler failed");
                    }
                    else if ((int)response.StatusCode >= 400)
                    {
                        outcome = Result.ProtocolError;
                        Volatile.Write(ref failure, "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                outcome = Result.ConnectionError;
                Volatile.Write(ref failure, aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                outcome = Result.ConnectionError;
                Volatile.Write(ref failure, e.InnerException != null ? "Cannot connect to destination host: " + e.InnerException.Message : e.Message);
            }
            catch (Exception e)
            {
                outcome = Result.ConnectionError;
                Volatile.Write(ref failure, e.Message);
            }
            state = (int)outcome;
            done = true;
            if (context != null)
            {
                context.Post(_ => operation.Complete(), null);
            }
            else
            {
                operation.Complete();
            }
        }

        /// <summary>Streams the body into the download handler; false when the handler refused a chunk.</summary>
        private async Task<bool> ReadBodyAsync(HttpResponseMessage response)
        {
            DownloadHandler handler = downloadHandler;
            if (handler == null)
            {
                return true;
            }
            long? length = response.Content.Headers.ContentLength;
            if (length.HasValue)
            {
                handler.OnContentLength((ulong)length.Value);
            }
            using (System.IO.Stream body = await response.Content.ReadAsStreamAsync(cancel.Token))
            {
                byte[] chunk = new byte[64 * 1024];
                int read;
                while ((read = await body.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
                {
                    byte[] piece = new byte[read];
                    Buffer.BlockCopy(chunk, 0, piece, 0, read);
                    if (!handler.OnData(piece, read))
                    {
                        return false;
                    }
                }
            }
            handler.OnComplete();
            return true;
        }

        /// <summary>Aborts a request in flight and disposes the handlers it owns.</summary>
        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose)
            {
                downloadHandler?.Dispose();
            }
            if (disposeUploadHandlerOnDispose)
            {
                uploadHandler?.Dispose();
            }
        }
    }
}
