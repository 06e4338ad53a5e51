/*
 * Sends capture requests over a system proxy connection and turns the replies, which arrive later,
 * into awaitable tasks. Each request gets a random identifier, and its TaskCompletionSource waits
 * in one of two dictionaries. The reply handlers are attached whenever a socket connects. They
 * look up the identifier, complete the task with the result or with the error the reply carries,
 * and then drop the entry. Without a proxy, both requests complete at once with empty results.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Base.Net;
using Velletra.Comm;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using Velletra.SystemProxy;
using ImaginationOverflow.UniversalDeepLinking;
using UnityEngine;

namespace Assets.Scripts.Capture
{    
    public class CapturerViaProxy : IMultiCapturer, ICapturer
    {
        private readonly SystemProxyClientCommon p;
        /// <summary>
        /// Holds pending requests by identifier from send until the reply arrives; a reply whose
        /// identifier is not here is ignored.
        /// </summary>
        private Dictionary<string, TaskCompletionSource<CaptureOptions>> optionsCache = new Dictionary<string, TaskCompletionSource<CaptureOptions>>();
        private Dictionary<string, TaskCompletionSource<string>> capturesCache = new Dictionary<string, TaskCompletionSource<string>>();

        public CapturerViaProxy(SystemProxyClientCommon p)
        {
            this.p = p;
            // With a null proxy nothing is subscribed, and GetCaptureOptions and Capture answer
            // locally.
            if (p != null) p.SocketConnectedEvent += POnSocketConnectedEvent;
        }

        /// <summary>
        /// Runs on every connection, reconnects included, so each new socket gets the four reply
        /// handlers.
        /// </summary>
        private void POnSocketConnectedEvent(NetGlobSocketTCP socket, bool isReconnect)
        {
            socket.GetReceiveEvent<SCapturerOptionsResponseSuccess>().Event += Recv_CapturerOptionsSuccess;
            socket.GetReceiveEvent<SCapturerOptionsResponseFailure>().Event += Recv_CapturerOptionsFailure;
            socket.GetReceiveEvent<SCapturerCaptureResponseSuccess>().Event += Recv_CapturerCaptureSuccess;
            socket.GetReceiveEvent<SCapturerCaptureResponseFailure>().Event += Recv_CapturerCaptureFailure;
        }

        private void Recv_CapturerOptionsSuccess(SCapturerOptionsResponseSuccess eventdata, IPAddress sourceaddress, int sourceport)
        {
            // The conversion builds Texture2D and Sprite objects, which Unity requires on the main
            // thread, so the lookup, completion and removal are all scheduled there.
            Singletons.Scheduler().ExecInMainThread(() =>
            {
                if (optionsCache.TryGetValue(eventdata.UniqueRequestIdentifier, out var tcs))
                {
                    //Parse out into thing...
                    var options = new CaptureOptions();

                    foreach (var ii in eventdata.CaptureOptions)
                    {
                        var io = new CaptureOption();
                        io.Id = ii.Id;
                        io.Availability = ii.Availability;

                        // An option without a thumbnail leaves Thumbnail unset.
                        if(ii.Thumbnail != null)
                        {
                            Texture2D t = null;
                            TextureConvert.TextureFromImage2D(ref t, ii.Thumbnail);
                            // The sprite covers the whole image, with a centred pivot and 100
                            // pixels per unit; for example, a 320x180 thumbnail gives
                            // Rect(0,0,320,180).
                            io.Thumbnail = Sprite.Create(t, new Rect(0, 0, ii.Thumbnail.Resolution.X, ii.Thumbnail.Resolution.Y), new Vector2(.5f, .5f), 100f);
                        }

                        options.Options.Add(io);
                    }

                    tcs.SetResult(options);
                    optionsCache.Remove(eventdata.UniqueRequestIdentifier);
                }
            }, nameof(Recv_CapturerOptionsSuccess));
        }

        private void Recv_CapturerOptionsFailure(SCapturerOptionsResponseFailure eventdata, IPAddress sourceaddress, int sourceport)
        {
            // No Unity objects are built here, so unlike the success path this is not moved to the
            // main thread; the awaiting task faults with the reply's error.
            if (optionsCache.TryGetValue(eventdata.UniqueRequestIdentifier, out var tcs))
            {
                tcs.SetException(eventdata.Error);
                optionsCache.Remove(eventdata.UniqueRequestIdentifier);
            }
        }


        private void Recv_CapturerCaptureSuccess(SCapturerCaptureResponseSuccess eventdata, IPAddress sourceaddress, int sourceport)
        {
            if (capturesCache.TryGetValue(eventdata.UniqueRequestIdentifier, out var tcs))
            {
                tcs.SetResult(eventdata.WrittenFilename);
                capturesCache.Remove(eventdata.UniqueRequestIdentifier);
            }
        }

        private void Recv_CapturerCaptureFailure(SCapturerCaptureResponseFailure eventdata, IPAddress sourceaddress, int sourceport)
        {
            if (capturesCache.TryGetValue(eventdata.UniqueRequestIdentifier, out var tcs))
            {
                tcs.SetException(eventdata.Error);
                capturesCache.Remove(eventdata.UniqueRequestIdentifier);
            }
        }

        #region IMultiCapturer

        /// <summary>
        /// Each call is a separate request, and no timeout is applied here: the task stays pending
        /// until a matching reply comes.
        /// </summary>
        public Task<CaptureOptions> GetCaptureOptions()
        {
            var tcs = new TaskCompletionSource<CaptureOptions>();

            if (p == null)
            {
                tcs.SetResult(new CaptureOptions()
                {
                    Options = new List<CaptureOption>()
                });
            }
            else
            {
                var newReq = new CCapturerRequestOptions();
                // The identifier is the decimal text of a random number drawn from 0 to 9999999.
                // Dictionary.Add throws if that text is still pending, and it throws before
                // anything is sent.
                newReq.UniqueRequestIdentifier = Rand.RandomI(0, 9999999).ToString();

                // The task is registered before sending, so it can already be found when the reply
                // arrives.
                optionsCache.Add(newReq.UniqueRequestIdentifier, tcs);
                p.Send(newReq);
            }

            return tcs.Task;
        }

        public Task<string> Capture(string id)
        {
            var tcs = new TaskCompletionSource<string>();
            if (p == null)
            {
                // Without a proxy the task succeeds immediately with an empty filename rather than
                // faulting.
                tcs.SetResult("");
            }
            else
            {
                var newReq = new CCapturerRequestCapture();
                newReq.UniqueRequestIdentifier = Rand.RandomI(0, 9999999).ToString();
                newReq.Id = id;

                capturesCache.Add(newReq.UniqueRequestIdentifier, tcs);
                p.Send(newReq);
            }
            return tcs.Task;  
        }

        #endregion //IMultiCapturer
    }
}
