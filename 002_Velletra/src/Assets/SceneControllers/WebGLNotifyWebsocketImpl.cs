/*
 * Runs the notification channel over a browser WebSocket, connecting from a Unity coroutine and
 * polling for incoming frames. Initialize builds the endpoint URI and starts ConnectAsync. Until
 * the socket opens, SendData buffers outgoing bytes in sendQueue, which ConnectAsync flushes
 * before reporting Running. Received frames go to ReceiveData and errors go to OnError, with each
 * status change pushed through NotifyChangedStatus. Shutdown reports Failed, cancels the coroutine
 * and closes the socket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.ThirdPartyContent.WebGlWebSocket;
using Velletra.Base.Core;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using LitJson;
using UnityEngine;

namespace Assets.SceneControllers
{
    public class WebGlNotifyWebsocketImpl : NotifyWebsocketCommon
    {
        private IUnityScheduler scheduler;
        /// <summary>
        /// Null until a connection succeeds, and null again after an error or Shutdown. SendData
        /// and the receive loop both decide what to do by checking this field.
        /// </summary>
        private WebSocket socket;
        private Coroutine executingCoroutine;

        private Queue<byte[]> sendQueue = new Queue<byte[]>();
        private bool providesPresence;
        private ConnectionStatusEnum localStatus;

        public WebGlNotifyWebsocketImpl(IUnityScheduler scheduler) : base(scheduler.BaseScheduler)
        {
            this.scheduler = scheduler;
        }

        public override void Initialize(RestApiEndpoint ep, bool providesPresence)
        {
            initTime = DateTimeCache.UtcNow;

            this.localStatus = ConnectionStatusEnum.SettingUp;

            this.providesPresence = providesPresence;

            NotifyChangedStatus(localStatus);

            var prefix = $"ws{(ep.UseSsl ? "s" : "")}://{ep.Server}/api";
            var mask = providesPresence ? "hub" : "notify";
            var fullString = $"{prefix}/{mask}";
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // The token and customer domain travel as query parameters. If neither is set, the URI
            // ends in a bare "?".
            if (ep.AuthorizationToken != null)
                dict.Add("Authorization", ep.AuthorizationToken ?? "");
            if (!String.IsNullOrEmpty(ep.CustomerSubDomain))
                dict.Add("X-Customer-Domain", ep.CustomerSubDomain);

            var theseNamedParameters = String.Join("&", dict.Select(h => h.Key + "=" + h.Value));
            var combinedString = fullString + "?" + theseNamedParameters;
            executingCoroutine = scheduler.ExecCoRoutine(ConnectAsync(combinedString));
        }

        private IEnumerator ConnectAsync(string finalUri)
        {
            var builder = new UriBuilder(finalUri);
            var connectingSocket = new WebSocket(builder.Uri);

            // Waits for the socket's own Connect coroutine to finish before its error field is
            // inspected.
            yield return scheduler.ExecCoRoutine(connectingSocket.Connect());
            if (!string.IsNullOrEmpty(connectingSocket.error))
            {
                Debug.Log($"WebGLNotifyWebsocketImpl connect error: {connectingSocket.error}");
                OnError(connectingSocket.error);
                localStatus = ConnectionStatusEnum.Failed;
                connectingSocket.Close();
                socket = null;
                executingCoroutine = null;
                NotifyChangedStatus(localStatus);
                yield break;
            }
            else
            {
                socket = connectingSocket;
            }

            // Frames sent before the connection opened go out first, in the order they were
            // queued.
            while (sendQueue.Any())
                socket.Send(sendQueue.Dequeue());

            this.localStatus = ConnectionStatusEnum.Running;

            NotifyChangedStatus(localStatus);

            yield return new WaitForFixedUpdate();
            while (socket != null)
            {
                // Recv is polled. An empty result yields one fixed update, while a non-empty one
                // is handled without yielding, so several buffered frames are drained in the same
                // step.
                var msg = socket.Recv();
                // The error check comes before handling, so a frame returned together with an
                // error is discarded.
                if (!string.IsNullOrEmpty(socket.error))
                {
                    Debug.Log($"WebGLNotifyWebsocketImpl connect recv generated error: {socket.error}");
                    OnError(socket.error);
                    localStatus = ConnectionStatusEnum.Failed;
                    socket.Close();
                    socket = null;
                    executingCoroutine = null;
                    NotifyChangedStatus(localStatus);
                    yield break;
                }
                if (msg == null || msg.Length == 0)
                {
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    ReceiveData(msg);
                }
            }
        }

        public override void Shutdown()
        {
            Debug.Log($"WebGLNotifyWebsocketImpl shutdown.");

            // Failed is reported before teardown, so listeners see the stop even when no
            // connection was ever made.
            localStatus = ConnectionStatusEnum.Failed;
            NotifyChangedStatus(localStatus);

            if (executingCoroutine != null)
            {
                scheduler.CancelCoRoutine(executingCoroutine);
            }

            if (socket != null)
            {
                socket.Close();
            }

            executingCoroutine = null;
            socket = null;
        }

        protected override void SendData(byte[] data)
        {
            if (socket == null)
            {
                // Also covers sends made after Shutdown or a failure; those bytes wait for the
                // next successful ConnectAsync.
                sendQueue.Enqueue(data);
                return;
            }

            socket.Send(data);
        }
    }
}
