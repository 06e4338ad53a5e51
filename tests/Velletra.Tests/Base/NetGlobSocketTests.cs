/*
 * Opens a real TCP connection over loopback and wraps both ends in NetGlobSocketTCP. It checks
 * that a message sent as one class arrives with its fields intact, and only at the receive event
 * registered for that class. Ping and Other are plain field classes that serve as the two message
 * types.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velletra.Base.Net;
using Xunit;

namespace Velletra.Tests.Base
{
    public class NetGlobSocketTests
    {
        public class Ping
        {
            public int requestId;
            public string[] names;
        }

        public class Other
        {
            public int value;
        }

        [Fact]
        public async Task TypedMessagesReachOnlyTheirOwnEventOverLoopback()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The accept is started before the client connects, so the incoming connection is
            // picked up.
            var acceptTask = listener.AcceptTcpClientAsync();
            using var client = await NetGlobSocketTCP.ConnectAsync("127.0.0.1", port);
            using var server = new NetGlobSocketTCP(await acceptTask);
            // Stopping the listener after the accept leaves the accepted connection open.
            listener.Stop();

            // Running continuations asynchronously keeps the test from resuming inside the event
            // handler, on the thread that raised the event.
            var got = new TaskCompletionSource<Ping>(TaskCreationOptions.RunContinuationsAsynchronously);
            var otherCount = 0;
            server.GetReceiveEvent<Ping>().Event += (msg, addr, p) => got.TrySetResult(msg);
            server.GetReceiveEvent<Other>().Event += (msg, addr, p) => otherCount++;

            client.Send(new Ping { requestId = 7, names = new[] { "a.png", "b.png" } });

            // WaitAsync bounds the wait at 5 seconds and throws on timeout instead of hanging.
            var ping = await got.Task.WaitAsync(System.TimeSpan.FromSeconds(5));
            Assert.Equal(7, ping.requestId);
            Assert.Equal(new[] { "a.png", "b.png" }, ping.names);
            Assert.Equal(0, otherCount);
        }
    }
}
