using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace Velletra.Comm.Comm
{
    /// <summary>
    /// One client web socket: connects, sends queued messages in order (those sent before the
    /// connection opens wait), and reads whole messages until closed. Reports true when open and
    /// false when the server closes or the link fails; a stop is reported at once and ends with a
    /// proper close handshake.
    /// </summary>
    public class ClientSocketLink
    {
        private readonly Action<bool> status;
        private readonly Action<string> error;
        private readonly Action<byte[]> received;
        private BlockingCollection<byte[]> outgoing = new BlockingCollection<byte[]>();
        private ClientWebSocket socket;
        private CancellationTokenSource stop;
        private Task running;
        private bool binary;

        public ClientSocketLink(Action<bool> status, Action<string> error, Action<byte[]> received)
        {
            this.status = status;
            this.error = error;
            this.received = received;
        }

        public void Start(Uri uri, bool binaryMessages)
        {
            Stop();
            binary = binaryMessages;
            stop = new CancellationTokenSource();
            socket = new ClientWebSocket();
            var s = socket;
            var st = stop;
            var queue = outgoing;
            running = Task.Run(() => Run(s, uri, st, queue));
        }

        private async Task Run(ClientWebSocket s, Uri uri, CancellationTokenSource st, BlockingCollection<byte[]> queue)
        {
            try
            {
                await s.ConnectAsync(uri, st.Token);
                status(true);
                var binaryMessages = binary;
                _ = Task.Run(() => SendLoop(s, st.Token, queue, binaryMessages));
                var buffer = new byte[64 * 1024];
                while (true)
                {
                    using (var ms = new MemoryStream())
                    {
                        WebSocketReceiveResult r;
                        do
                        {
                            r = await s.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                            if (r.MessageType == WebSocketMessageType.Close)
                            {
                                if (!st.IsCancellationRequested && !string.IsNullOrEmpty(s.CloseStatusDescription))
                                    error(s.CloseStatusDescription);
                                if (s.State == WebSocketState.CloseReceived)
                                    await s.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                                return;
                            }
                            ms.Write(buffer, 0, r.Count);
                        }
                        while (!r.EndOfMessage);
                        if (!st.IsCancellationRequested)
                            received(ms.ToArray());
                    }
                }
            }
            catch (Exception e) when (!st.IsCancellationRequested)
            {
                error(e.Message);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (!st.IsCancellationRequested)
                    status(false);
            }
        }

        private static async Task SendLoop(ClientWebSocket s, CancellationToken token, BlockingCollection<byte[]> queue, bool binaryMessages = true)
        {
            try
            {
                foreach (var data in queue.GetConsumingEnumerable(token))
                    await s.SendAsync(new ArraySegment<byte>(data), binaryMessages ? WebSocketMessageType.Binary : WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (Exception)
            {
            }
        }

        public void Send(byte[] data) => outgoing.Add(data);

        /// <summary>Closes the link; reports Failed at once, the close handshake finishes in the background.</summary>
        public void Stop()
        {
            if (stop == null)
                return;
            stop.Cancel();
            var s = socket;
            var run = running;
            _ = Task.Run(async () =>
            {
                try
                {
                    if (s.State == WebSocketState.Open)
                        await s.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", new CancellationTokenSource(2000).Token);
                    await Task.WhenAny(run, Task.Delay(2000));
                }
                catch (Exception)
                {
                }
                s.Dispose();
            });
            stop = null;
            socket = null;
            running = null;
            outgoing = new BlockingCollection<byte[]>();
            status(false);
        }
    }
}
