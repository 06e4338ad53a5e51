/*
 * Implements the network request interfaces on top of UnityWebRequest. UnityNetworkImplementation
 * only wraps, in a UnityNetworkRequest, a factory that turns a download handler into an unsent
 * request for one verb and body. The request object holds caller options and applies them in
 * PrepareRequest, which also sends. Each RunAsync variant polls every 50 ms and reports progress.
 * On a connection error it waits and calls itself with a higher attempt number, so the factory
 * builds a fresh request. DownloadHandlerStream pipes received bytes into a producer/consumer
 * stream so a handler can read the body while it downloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Base.Serialization;
using Velletra.Comm.Comm;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts
{
    /// <summary>
    /// Options are read again in PrepareRequest on every attempt, so each retry's fresh request
    /// gets the same timeout, headers and redirect setting.
    /// </summary>
    public class UnityNetworkRequest : INetworkRequest
    {
        /// <summary>
        /// Within this class, Uri is read only to label retry warnings; the factory holds its own
        /// address.
        /// </summary>
        public Uri Uri { get; set; }
        public int RetryCountAllowed { get; }

        /// <summary>
        /// Called once per attempt with the handler that attempt needs, and must return a request
        /// that has not been sent yet.
        /// </summary>
        private Func<DownloadHandler, UnityWebRequest> reqFactory;

        /// <summary>
        /// Null means the factory's own value is kept.
        /// </summary>
        private int? timeout;
        private bool? allowAutoRedirect;

        private Dictionary<string, string> headers;
        public UnityNetworkRequest(Func<DownloadHandler, UnityWebRequest> reqFactory, int retriesAllowed = 0)
        {
            this.reqFactory = reqFactory;
            RetryCountAllowed = retriesAllowed;
        }

        public int Timeout { set => timeout = value; }
        public string Accept { get; set; }
        public bool AllowAutoRedirect { set => allowAutoRedirect = value; }
        public string UserAgent { get; set; }
        public void AddHeader(string key, string value)
        {
            // Created on first use; Dictionary.Add throws on a repeated key, so each header name
            // can be added only once.
            if (headers == null)
                headers = new Dictionary<string, string>();
            headers.Add(key, value);
        }

        public Task<NetworkResponseCompleteString> RunAsyncString(IProcessFeedback pf = null)
        {
            return RunAsyncString(0, pf);
        }
        /// <summary>
        /// runNum counts attempts from 0. The delay comes before each check, so even a fast reply
        /// is seen only after at least 50 ms. Only ConnectionError leads to a retry or an
        /// exception; HTTP error statuses reach the isDone branch and come back as a normal
        /// response with their code.
        /// </summary>
        private async Task<NetworkResponseCompleteString> RunAsyncString(int runNum, IProcessFeedback pf = null)
        {
            using (var req = PrepareRequest(new DownloadHandlerBuffer()))
            {
                while (true)
                {
                    await Task.Delay(50);

#pragma warning disable CS0618
                    // Checked before isDone because a failed request also reports done and would
                    // otherwise be returned as a result.
                    if (req.result == UnityWebRequest.Result.ConnectionError)
#pragma warning restore CS0618
                    {
                        var error = req.error;
                        if (runNum < RetryCountAllowed)
                        {
                            pf?.Messages?.Warning($"UnityWebRequest @{Uri} restarting due to network error: {error}");
                            pf?.Progress?.UpdateCurrentStep(0, "Restarting");
                            // Linear backoff of 1 s before the second attempt and 2 s before the
                            // third; Get, with 4 retries, waits 1+2+3+4 = 10 s in total before it
                            // throws.
                            await Task.Delay((1 + runNum) * 1000);
                            return await RunAsyncString(runNum + 1, pf);
                        }

                        throw new NetworkRequestException(error);
                    }

                    if (req.isDone)
                    {
                        // A binary reply is refused here so that callers switch to RunAsyncBinary
                        // rather than receive bytes decoded as text.
                        if (req.GetResponseHeader("Content-Type") == "application/octet-stream")
                        {
                            throw new NetworkRequestException("Yield provided binary but no binary handler was provided to the network request. Binary/String mismatch?");
                        }

                        return new NetworkResponseCompleteString()
                        {
                            code = (int)req.responseCode,
                            @yield = req.downloadHandler.text
                        };
                    }

                    UpdateProgress(req, pf);
                }
            }
        }

        public Task<NetworkResponseCompleteBinary> RunAsyncBinary(IProcessFeedback pf = null)
        {
            return RunAsyncBinary(0, pf);
        }
        /// <summary>
        /// Follows the same polling and retry rules as the string variant, but performs no content
        /// type check.
        /// </summary>
        private async Task<NetworkResponseCompleteBinary> RunAsyncBinary(int runNum, IProcessFeedback pf = null)
        {
            using (var req = PrepareRequest(new DownloadHandlerBuffer()))
            {
                while (true)
                {
                    await Task.Delay(50);

#pragma warning disable CS0618
                    if (req.result == UnityWebRequest.Result.ConnectionError)
#pragma warning restore CS0618
                    {
                        var error = req.error;
                        if (runNum < RetryCountAllowed)
                        {
                            pf?.Messages?.Warning($"UnityWebRequest @{Uri} restarting due to network error: {error}");
                            pf?.Progress?.UpdateCurrentStep(0, "Restarting");
                            await Task.Delay((1 + runNum) * 1000);
                            return await RunAsyncBinary(runNum + 1, pf);
                        }

                        throw new NetworkRequestException(error);
                    }

                    if (req.isDone)
                    {
                        // downloadHandler.data holds the whole buffered body, which the
                        // MemoryStream then serves from position 0.
                        return new NetworkResponseCompleteBinary()
                        {
                            code = (int)req.responseCode,
                            contenttype = req.GetResponseHeader("Content-Type"),
                            @yield = new MemoryStream(req.downloadHandler.data)
                        };
                    }

                    UpdateProgress(req, pf);
                }
            }
        }

        public Task<T> RunAsyncStream<T>(NetworkRequestTypes.ResponseStreamHandlerDelegate<T> streamoutFn, IProcessFeedback pf = null)
        {
            return RunAsyncStream<T>(0, streamoutFn, pf);
        }
        /// <summary>
        /// Runs the caller's handler on a worker task as soon as the body is readable, so it
        /// consumes data while the download continues; the handler's result becomes this method's
        /// result.
        /// </summary>
        private async Task<T> RunAsyncStream<T>(int runNum, NetworkRequestTypes.ResponseStreamHandlerDelegate<T> streamoutFn, IProcessFeedback pf = null)
        {
            var dhs = new DownloadHandlerStream();
            using (var req = PrepareRequest(dhs))
            {
                Task<T> streamoutTask = null;
                while (true)
                {
                    await Task.Delay(50);

                    // ReadStream exists only after a Content-Length header arrives, and the
                    // streamoutTask null check keeps the handler from starting twice.
                    if (req.result == UnityWebRequest.Result.InProgress && streamoutTask == null && dhs.ReadStream != null)
                    {
                        streamoutTask = Task.Run(() =>
                            streamoutFn(
                                        new NetworkResponseStream()
                                        {
                                            Code = (int)req.responseCode,
                                            Data = dhs.ReadStream,
                                            ContentLength = dhs.ContentLength,
                                            ContentType = req.GetResponseHeader("Content-Type")
                                        }));
                    }

#pragma warning disable CS0618
                    if (req.result == UnityWebRequest.Result.ConnectionError)
#pragma warning restore CS0618
                    {
                        var error = req.error;
                        // Hands the error to the pipe before awaiting the handler's task, and any
                        // exception from that task is then ignored.
                        dhs.StopStreamWithError(new NetworkRequestException(req.error));
                        try
                        {
                            if (streamoutTask != null)
                                await streamoutTask; // Make sure it's killed.
                        }
                        catch (Exception)
                        {
                            // Im aware
                        }

                        if (runNum < RetryCountAllowed)
                        {
                            pf?.Messages?.Warning($"UnityWebRequest @{Uri} restarting due to network error: {error}");
                            pf?.Progress?.UpdateCurrentStep(0, "Restarting");
                            await Task.Delay((1 + runNum) * 1000);
                            return await RunAsyncStream(runNum + 1, streamoutFn, pf);
                        }

                        throw new NetworkRequestException(error);
                    }

                    if (req.isDone)
                    {
                        // No handler has started if the request finished between polls or sent no
                        // Content-Length. It runs here instead, and Data is null in the second
                        // case.
                        if (streamoutTask == null)
                        {
                            return await streamoutFn(
                                new NetworkResponseStream()
                                {
                                    Code = (int)req.responseCode,
                                    Data = dhs.ReadStream,
                                    ContentLength = dhs.ContentLength,
                                    ContentType = req.GetResponseHeader("Content-Type")
                                });
                        }

                        // Awaits the handler that started mid-download, so its result or exception
                        // passes straight through.
                        return await streamoutTask;
                    }

                    UpdateProgress(req, pf);
                }
            }
        }

        /// <summary>
        /// Builds one attempt: it takes a request from the factory, overlays only the options the
        /// caller set, and sends it without waiting; callers poll the request it returns.
        /// </summary>
        private UnityWebRequest PrepareRequest(DownloadHandler dh)
        {
            var req = reqFactory(dh);
            if (timeout != null)
                req.timeout = timeout.Value;

            if (Accept != null)
                req.SetRequestHeader("Accept", Accept);

            // When set, this replaces the factory's limit of 16, and false allows no redirects at
            // all.
            if (allowAutoRedirect != null)
            {
                // Limit of 8: LocalHost!  Everyone else: https://developer.chrome.com/blog/fetch-api-error-changes/
                req.redirectLimit = allowAutoRedirect.Value ? 8 : 0;
            }

            if (headers != null)
            {
                foreach (var kvp in headers)
                {
                    req.SetRequestHeader(kvp.Key, kvp.Value);
                }
            }

            req.SendWebRequest();
            return req;
        }

        /// <summary>
        /// Kept across attempts on this instance, so a retry's progress is compared with the last
        /// value reported before the failure.
        /// </summary>
        private float lastProgress;
        /// <summary>
        /// Maps a request to one value from 0 to 1. With an upload body, upload fills 0 to 0.5 and
        /// download fills 0.5 to 1, so 60% uploaded gives 0.3 and 40% downloaded gives 0.7;
        /// otherwise download progress is used as is. Changes of 0.025 or less are not reported, so
        /// a move from 0.30 to 0.32 stays silent.
        /// </summary>
        private void UpdateProgress(UnityWebRequest req, IProcessFeedback pf)
        {
            var progress = 0f;
            var method = "Waiting";
            if (req.uploadHandler != null && req.uploadHandler.data != null)
            {
                if (req.downloadProgress > 0)
                {
                    progress = 0.5f + 0.5f * req.downloadProgress;
                    method = "Downloading";
                }
                else if (req.uploadProgress > 0)
                {
                    progress = req.uploadProgress * 0.5f;
                    method = "Uploading";
                }
            }
            else if (req.downloadProgress > 0)
            {
                progress = req.downloadProgress;
                method = "Downloading";
            }

            if (Mathf.Abs(progress - lastProgress) > 0.025f)
            {
                pf?.Progress?.UpdateCurrentStep(progress, method);
                lastProgress = progress;
            }
        }
    }


    public class UnityNetworkImplementation : INetworkRequestImplementation
    {
        /// <summary>
        /// Get is the only verb given retries: 4, for up to five attempts.
        /// </summary>
        public INetworkRequest Get(Uri uri)
        {
            return new UnityNetworkRequest(dh =>
            {
                var req = UnityWebRequest.Get(uri);
                req.downloadHandler = dh;
                // Every verb allows 16 redirects unless AllowAutoRedirect is set.
                req.redirectLimit = 16;
                return req;
            }, 4)
            {
                Uri = uri
            };
        }

        public INetworkRequest Post(Uri uri)
        {
            return new UnityNetworkRequest(dh =>
            {
                // Posts an empty form string.
                var req = UnityWebRequest.PostWwwForm(uri, "");
                req.downloadHandler = dh;
                req.redirectLimit = 16;
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Post(Uri uri, string body, string contentType)
        {
            return new UnityNetworkRequest(dh =>
            {
                var req = new UnityWebRequest(uri, "POST")
                {
                    redirectLimit = 16,
                    uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body))
                };
                // Falls back to UTF-8 JSON when no content type is given.
                req.uploadHandler.contentType = contentType ?? "application/json; charset=utf-8";
                req.downloadHandler = dh ?? new DownloadHandlerBuffer();
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Post(Uri uri, Stream binaryBody)
        {
            return new UnityNetworkRequest(dh =>
            {
                var req = new UnityWebRequest(uri, "POST")
                {
                    redirectLimit=16
                };

                // Rewinds on every factory call, so a retry sends the whole stream again rather
                // than what the previous read left.
                binaryBody.Seek(0, SeekOrigin.Begin);
                req.uploadHandler = new UploadHandlerRaw(binaryBody.GetStreamByteBuffer(binaryBody.Length));
                req.uploadHandler.contentType = "application/octet-stream";

                req.downloadHandler = dh ?? new DownloadHandlerBuffer();
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Put(Uri uri)
        {
            return new UnityNetworkRequest(dh =>
            {
                // Unity's Put helper takes a body, so an empty string is sent.
                var req = UnityWebRequest.Put(uri, "");
                req.redirectLimit = 16;
                req.downloadHandler = dh;
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Put(Uri uri, string body, string contentType)
        {
            return new UnityNetworkRequest(dh =>
            {
                var req = new UnityWebRequest(uri, "PUT")
                {
                    redirectLimit=16,
                    uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body))
                };
                req.uploadHandler.contentType = contentType ?? "application/json; charset=utf-8";
                req.downloadHandler = dh ?? new DownloadHandlerBuffer();
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Put(Uri uri, Stream binaryBody)
        {
            return new UnityNetworkRequest(dh =>
            {
                binaryBody.Seek(0, SeekOrigin.Begin);
                // The helper builds the upload handler here, and its content type is then
                // overwritten.
                var req = UnityWebRequest.Put(uri, binaryBody.GetStreamByteBuffer(binaryBody.Length));

                req.redirectLimit = 16;
                req.uploadHandler.contentType = "application/octet-stream";

                req.downloadHandler = dh;
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Patch(Uri uri)
        {
            return new UnityNetworkRequest(dh =>
            {
                // A bare PATCH with no upload handler, so no body is sent.
                var req = new UnityWebRequest(uri, "PATCH");
                req.redirectLimit = 16;
                req.downloadHandler = dh ?? new DownloadHandlerBuffer();

                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Patch(Uri uri, string body, string contentType)
        {
            return new UnityNetworkRequest(dh =>
            {
                var req = new UnityWebRequest(uri, "PATCH")
                {
                    redirectLimit=16,
                    uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body))
                };
                req.uploadHandler.contentType = contentType ?? "application/json; charset=utf-8";
                req.downloadHandler = dh ?? new DownloadHandlerBuffer();
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Patch(Uri uri, Stream binaryBody)
        {
            return new UnityNetworkRequest(dh =>
            {
                binaryBody.Seek(0, SeekOrigin.Begin);
                var req = new UnityWebRequest(uri, "PATCH");
                req.redirectLimit = 16;
                req.uploadHandler = new UploadHandlerRaw(binaryBody.GetStreamByteBuffer(binaryBody.Length));
                req.uploadHandler.contentType = "application/octet-stream";

                req.downloadHandler = dh ?? new DownloadHandlerBuffer();
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Delete(Uri uri)
        {
            return new UnityNetworkRequest(dh =>
            {
                // UnityWebRequest.Delete creates no download handler, so the one passed in is
                // attached to receive the reply.
                var req = UnityWebRequest.Delete(uri);

                req.redirectLimit = 16;
                req.downloadHandler = dh;
                return req;
            });
        }

        public INetworkRequest Delete(Uri uri, string body, string contentType)
        {
            return new UnityNetworkRequest(dh =>
            {
                var req = new UnityWebRequest(uri, "DELETE")
                {
                    redirectLimit = 16,
                    uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body))
                };
                req.uploadHandler.contentType = contentType ?? "application/json; charset=utf-8";
                req.downloadHandler = dh ?? new DownloadHandlerBuffer();
                return req;
            })
            {
                Uri = uri
            };
        }

        public INetworkRequest Delete(Uri uri, Stream binaryBody)
        {
            return new UnityNetworkRequest(dh =>
            {
                var req = new UnityWebRequest(uri, "DELETE")
                {
                    redirectLimit=16,

                };
                binaryBody.Seek(0, SeekOrigin.Begin);
                req.uploadHandler = new UploadHandlerRaw(binaryBody.GetStreamByteBuffer(binaryBody.Length));
                req.uploadHandler.contentType = "application/octet-stream";

                req.downloadHandler = dh ?? new DownloadHandlerBuffer();
                return req;
            })
            {
                Uri = uri
            };
        }
    }

    /// <summary>
    /// Forwards each received chunk into an in-memory producer/consumer pipe instead of buffering
    /// it, so readers get the body through ReadStream while the request is still running.
    /// </summary>
    public class DownloadHandlerStream : DownloadHandlerScript
    {
        private ProducerConsumerStream producerStream;
        /// <summary>
        /// Created only when a Content-Length header arrives, and bounded to that length.
        /// </summary>
        private ForwardSeekableStream readStream;

        public Stream ReadStream => readStream;

        public long ContentLength { get; private set; }

        public DownloadHandlerStream()
        {
            producerStream = new ProducerConsumerStream(16);
        }

        /// <summary>
        /// Closes the reading side before the pipe it reads from.
        /// </summary>
        public override void Dispose()
        {
            readStream?.Dispose();
            producerStream?.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// This is the only place where readStream is created.
        /// </summary>
        protected override void ReceiveContentLengthHeader(ulong contentLength)
        {
            ContentLength = (long)contentLength;
            readStream = new ForwardSeekableStream(producerStream, (long)contentLength);
            base.ReceiveContentLengthHeader(contentLength);
        }

        public void StopStreamWithError(Exception e)
        {
            producerStream.StopStreamWithError(e);
        }

        /// <summary>
        /// Returning false makes Unity abort the download. A failed write also disposes both
        /// streams, so the reading side stops as well.
        /// </summary>
        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            if (producerStream == null)
            {
                return false;
            }

            try
            {
                producerStream.Write(data, 0, dataLength);
            }
            catch (Exception e)
            {
                Debug.LogWarning($"Error in DownloadHandlerStream receive data: {e}");
                producerStream.Dispose();
                readStream?.Dispose();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Marks the pipe finished, so a reader reaches end of stream after the last chunk.
        /// </summary>
        protected override void CompleteContent()
        {
            producerStream?.CompleteWriting();
        }
    }
}
