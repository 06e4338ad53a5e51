/*
 * Carries a live session's traffic over a browser WebSocket driven by a Unity coroutine.
 * Initialize builds the session URI and starts ConnectAsync. ConnectAsync opens the socket,
 * flushes bytes that SendData queued while unconnected and reports Running. It then polls Recv and
 * hands frames to ReceiveData until an error or Shutdown clears the socket. Failures go to OnError
 * and are reported as Failed through NotifyChangedStatus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.ThirdPartyContent.WebGlWebSocket;
using Velletra.Base.Core;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using LitJson;
using UnityEngine;

namespace Assets.SceneControllers
{
    public class WebGlWebsocketImpl : SessionWebsocketCommon
    {
        private IUnityScheduler scheduler;
        private WebSocket socket;
        private Coroutine executingCoroutine;

        /// <summary>
        /// FIFO buffer for data sent while socket is null. Only ConnectAsync empties it, after a
        /// successful connect.
        /// </summary>
        private Queue<byte[]> sendQueue = new Queue<byte[]>();
        private ConnectionStatusEnum localStatus;

        public WebGlWebsocketImpl(IUnityScheduler scheduler) : base(scheduler.BaseScheduler)
        {
            this.scheduler = scheduler;
        }

        public override void Initialize(RestApiEndpoint ep, string sessionId)
        {
            initTime = DateTimeCache.UtcNow;

            localStatus = ConnectionStatusEnum.SettingUp;
            NotifyChangedStatus(localStatus);


            var prefix = $"ws://{ep.Server}/api/live/{sessionId}/v2";
            if (ep.UseSsl)
            {
                prefix = $"wss://{ep.Server}/api/live/{sessionId}/v2";
            }

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("RoomId", sessionId);
            if (ep.AuthorizationToken != null)
                dict.Add("Authorization", ep.AuthorizationToken ?? "");
            if (!String.IsNullOrEmpty(ep.CustomerSubDomain))
                dict.Add("X-Customer-Domain", ep.CustomerSubDomain);

            var theseNamedParameters = String.Join("&", dict.Select(h => h.Key + "=" + h.Value));
            // Because RoomId is always added, the query is never empty, even with no token and no
            // customer domain.
            var combinedString = prefix + "?" + theseNamedParameters;

            executingCoroutine = scheduler.ExecCoRoutine(ConnectAsync(combinedString));
        }

        private IEnumerator ConnectAsync(string finalUri)
        {
            var builder = new UriBuilder(finalUri);
            var connectingSocket = new WebSocket(builder.Uri);

            yield return scheduler.ExecCoRoutine(connectingSocket.Connect());
            // On connect failure the half-open socket is closed and executingCoroutine is cleared
            // before Failed is announced, so a later Shutdown has nothing left to cancel or close.
            if (!string.IsNullOrEmpty(connectingSocket.error))
            {
                Debug.Log($"WebGLWebsocketImpl connect error: {connectingSocket.error}");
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

            while (sendQueue.Any())
                socket.Send(sendQueue.Dequeue());

            this.localStatus = ConnectionStatusEnum.Running;

            NotifyChangedStatus(localStatus);

            // One fixed update passes before the first Recv.
            yield return new WaitForFixedUpdate();
            while (socket != null)
            {
                // An empty Recv means nothing has arrived, so the loop yields a fixed update and
                // polls again. Each message is processed without yielding, so a burst is drained
                // at once.
                var msg = socket.Recv();
                if (!string.IsNullOrEmpty(socket.error))
                {
                    Debug.Log($"WebGLWebsocketImpl connect recv generated error: {socket.error}");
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
            Debug.Log($"WebGLWebsocketImpl shutdown.");

            localStatus = ConnectionStatusEnum.Failed;
            // Listeners are told about the stop first, then the coroutine and socket are torn
            // down.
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
                // Sends made before connecting, or after Shutdown, wait here for the next
                // successful ConnectAsync.
                sendQueue.Enqueue(data);
                return;
            }

            socket.Send(data);
        }
    }
}
