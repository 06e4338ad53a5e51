using System;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.Net;

namespace Velletra.SystemProxy
{
    /// <summary>
    /// The app's connection to the system proxy, the local program that hosts the devices and the
    /// operating system's dialogs (voice and video engine, screen capture, file picker). Messages
    /// go both ways over a <see cref="NetGlobSocketTCP"/> on loopback. A lost connection is
    /// retried every <see cref="ReconnectSeconds"/> until <see cref="Dispose"/>.
    /// </summary>
    public class SystemProxyClientCommon : IDisposable
    {
        public const string Host = "127.0.0.1";
        public const int DefaultPort = 47631;
        /// <summary>The command-line argument that sets the port ("-systemProxyPort 47631" or "-systemProxyPort=47631").</summary>
        public const string PortArgument = "-systemProxyPort";
        /// <summary>The environment variable read when no argument sets the port.</summary>
        public const string PortEnvironmentVariable = "VELLETRA_SYSTEM_PROXY_PORT";
        public const double ReconnectSeconds = 2;

        public delegate void SocketConnectedEventDelegate(NetGlobSocketTCP socket, bool isReconnect);

        readonly object sync = new object();
        readonly CancellationTokenSource closing = new CancellationTokenSource();
        SocketConnectedEventDelegate socketConnected;
        NetGlobSocketTCP socket;
        bool everConnected;

        public SystemProxyClientCommon(int port)
        {
            Port = port;
        }

        public int Port { get; }

        /// <summary>The current connection; null before the first connect. After a loss it stays until the reconnect replaces it.</summary>
        public NetGlobSocketTCP Socket
        {
            get { lock (sync) return socket; }
        }

        /// <summary>
        /// Raised for each new connection, reconnects included, so listeners can hook the new
        /// socket's receive events. A listener added while connected is called at once for the
        /// current socket.
        /// </summary>
        public event SocketConnectedEventDelegate SocketConnectedEvent
        {
            add
            {
                NetGlobSocketTCP current;
                lock (sync)
                {
                    socketConnected += value;
                    current = socket != null && socket.IsConnected ? socket : null;
                }
                if (current != null)
                    value(current, false);
            }
            remove
            {
                lock (sync)
                    socketConnected -= value;
            }
        }

        /// <summary>
        /// The port from the command line, else from the environment, else <see cref="DefaultPort"/>.
        /// </summary>
        public static int PortFromArguments(string[] args)
        {
            string text = null;
            for (int i = 0; args != null && i < args.Length; i++)
            {
                if (args[i].StartsWith(PortArgument + "=", StringComparison.OrdinalIgnoreCase))
                    text = args[i].Substring(PortArgument.Length + 1);
                else if (string.Equals(args[i], PortArgument, StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                    text = args[i + 1];
            }
            text = text ?? Environment.GetEnvironmentVariable(PortEnvironmentVariable);
            return int.TryParse(text, out var port) && port > 0 && port < 65536 ? port : DefaultPort;
        }

        /// <summary>
        /// Connects to a system proxy on loopback at <paramref name="port"/>, waiting at most
        /// <paramref name="timeout"/>; null when none answers.
        /// </summary>
        public static SystemProxyClientCommon TryConnect(int port, TimeSpan timeout)
        {
            var client = new SystemProxyClientCommon(port);
            if (client.ConnectAsync(timeout).GetAwaiter().GetResult())
                return client;
            client.Dispose();
            return null;
        }

        /// <summary>Makes one connection attempt; true when connected.</summary>
        public async Task<bool> ConnectAsync(TimeSpan timeout)
        {
            NetGlobSocketTCP s;
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(closing.Token))
            {
                cts.CancelAfter(timeout);
                try
                {
                    s = await NetGlobSocketTCP.ConnectAsync(Host, Port, cts.Token).ConfigureAwait(false);
                }
                catch (Exception e) when (e is OperationCanceledException || e is System.Net.Sockets.SocketException)
                {
                    return false;
                }
            }

            SocketConnectedEventDelegate handlers;
            bool isReconnect;
            lock (sync)
            {
                if (closing.IsCancellationRequested)
                {
                    s.Dispose();
                    return false;
                }
                socket = s;
                isReconnect = everConnected;
                everConnected = true;
                handlers = socketConnected;
            }
            s.DisconnectedEvent += OnDisconnected;
            DebugOutput.Log($"Connected to the system proxy on port {Port}.");
            handlers?.Invoke(s, isReconnect);
            return true;
        }

        void OnDisconnected(NetGlobSocketTCP s)
        {
            if (closing.IsCancellationRequested)
                return;
            DebugOutput.Warning("Lost the system proxy; reconnecting.");
            _ = Task.Run(async () =>
            {
                while (!closing.IsCancellationRequested)
                {
                    try
                    {
                        await Task.Delay(TimeSpan.FromSeconds(ReconnectSeconds), closing.Token).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                    if (await ConnectAsync(TimeSpan.FromSeconds(ReconnectSeconds)).ConfigureAwait(false))
                        return;
                }
            });
        }

        /// <summary>Sends a message; false (and a warning) when not connected.</summary>
        public bool Send<T>(T message)
        {
            var s = Socket;
            if (s == null || !s.IsConnected)
            {
                DebugOutput.Warning($"System proxy not connected; {typeof(T).Name} not sent.");
                return false;
            }
            try
            {
                s.Send(message);
                return true;
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is OperationCanceledException)
            {
                DebugOutput.Warning($"System proxy send of {typeof(T).Name} failed: {e.Message}");
                return false;
            }
        }

        public void Dispose()
        {
            closing.Cancel();
            Socket?.Dispose();
        }
    }
}
