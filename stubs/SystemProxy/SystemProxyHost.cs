// Stand-in for the system proxy program (the product's local device and OS host, not in the
// repo): it listens on loopback and serves each app that connects.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velletra.Base.Net;

namespace Velletra.SystemProxyStandIn
{
    /// <summary>
    /// Accepts apps on 127.0.0.1 and gives each connection its own <see cref="ProxySession"/>; the
    /// apps in its channel are the others it serves. Port 0 takes a free port; <see cref="Port"/>
    /// tells which.
    /// </summary>
    public class SystemProxyHost : IDisposable
    {
        readonly TcpListener listener;
        readonly FilePicker picker;
        readonly List<NetGlobSocketTCP> sockets = new List<NetGlobSocketTCP>();
        readonly List<ProxySession> sessions = new List<ProxySession>();

        public SystemProxyHost(int port, FilePicker picker)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.picker = picker;
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>The apps served so far, in the order they connected.</summary>
        public ProxySession[] Sessions
        {
            get
            {
                lock (sessions)
                    return sessions.ToArray();
            }
        }

        public void Start()
        {
            listener.Start();
            _ = Task.Run(AcceptLoop);
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception e) when (e is ObjectDisposedException || e is SocketException)
                {
                    return;
                }
                client.NoDelay = true;
                var socket = new NetGlobSocketTCP(client);
                lock (sockets)
                    sockets.Add(socket);
                socket.DisconnectedEvent += s =>
                {
                    lock (sockets)
                        sockets.Remove(s);
                };
                var session = new ProxySession(socket, picker, () => Sessions);
                lock (sessions)
                    sessions.Add(session);
            }
        }

        public void Dispose()
        {
            listener.Stop();
            NetGlobSocketTCP[] open;
            lock (sockets)
                open = sockets.ToArray();
            foreach (var s in open)
                s.Dispose();
        }
    }
}
