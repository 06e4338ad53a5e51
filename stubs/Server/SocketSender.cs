// Stands in for the Velletra server: sends one client's socket messages strictly in the order
// they were queued, so a client always sees a snapshot before the changes made after it.
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Velletra.Server
{
    public class SocketSender
    {
        private readonly Channel<byte[]> queue = Channel.CreateUnbounded<byte[]>(new UnboundedChannelOptions { SingleReader = true });
        private readonly WebSocketMessageType type;
        private readonly Task pump;

        public SocketSender(WebSocket socket, WebSocketMessageType type)
        {
            Socket = socket;
            this.type = type;
            pump = Task.Run(Pump);
        }

        public WebSocket Socket { get; }

        /// <summary>Queues a message; never blocks.</summary>
        public void Send(byte[] data) => queue.Writer.TryWrite(data);

        /// <summary>Stops sending; completes once what is queued has gone out.</summary>
        public Task CompleteAsync()
        {
            queue.Writer.TryComplete();
            return pump;
        }

        private async Task Pump()
        {
            try
            {
                await foreach (var data in queue.Reader.ReadAllAsync())
                {
                    if (Socket.State != WebSocketState.Open)
                        break;
                    await Socket.SendAsync(new ArraySegment<byte>(data), type, true, CancellationToken.None);
                }
            }
            catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException || e is OperationCanceledException)
            {
            }
        }
    }
}
