/*
 * Exchanges length-prefixed JSON messages over one TCP connection. The constructor starts a
 * background receive loop that reads a header, checks the length and reads the payload, then hands
 * it to Dispatch, which looks up the receive event registered under the message's type name.
 * Senders build the whole frame first and hold sendLock only while writing, so frames from
 * different threads never interleave on the stream. Dispose is the single shutdown path: the
 * receive loop, a broken stream and callers all end there, and it cancels pending reads and lock
 * waits through the closing token.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velletra.Base.Core;

namespace Velletra.Base.Net
{
    /// <summary>
    /// A TCP connection carrying typed messages ("globs"). Each message is a frame: a 4-byte
    /// little-endian length, then UTF-8 JSON <c>{"type": "&lt;type name&gt;", "body": {...}}</c>.
    /// Received messages are raised on <see cref="GetReceiveEvent{T}"/> of the type with that
    /// name; messages nobody listens to are dropped. Sending is thread-safe.
    /// </summary>
    public class NetGlobSocketTCP : IDisposable
    {
        /// <summary>Frames above this size are treated as a broken stream.</summary>
        public const int MaxFrameBytes = 64 * 1024 * 1024;

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly Dictionary<string, ReceiveGlobEvent> events = new Dictionary<string, ReceiveGlobEvent>();
        readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        readonly CancellationTokenSource closing = new CancellationTokenSource();
        readonly IPAddress remoteAddress;
        readonly int remotePort;
        /// <summary>
        /// 0 while open and 1 once Dispose has run; it is read and swapped atomically so the
        /// shutdown steps happen once.
        /// </summary>
        int disposed;

        /// <summary>Wraps a connected client and starts receiving.</summary>
        public NetGlobSocketTCP(TcpClient connectedClient)
        {
            client = connectedClient ?? throw new ArgumentNullException(nameof(connectedClient));
            stream = client.GetStream();
            // Captured here so Dispatch can pass the sender's endpoint with every message; when
            // the endpoint is not an IPEndPoint, IPAddress.None and port 0 are used.
            var ep = client.Client.RemoteEndPoint as IPEndPoint;
            remoteAddress = ep?.Address ?? IPAddress.None;
            remotePort = ep?.Port ?? 0;
            // The receive task is not awaited; it ends on its own and then calls Dispose.
            _ = Task.Run(ReceiveLoop);
        }

        /// <summary>Connects to <paramref name="host"/>:<paramref name="port"/>.</summary>
        public static async Task<NetGlobSocketTCP> ConnectAsync(string host, int port, CancellationToken cancel = default)
        {
            // NoDelay turns off Nagle's algorithm, so small frames are sent at once instead of
            // being held back to coalesce.
            var c = new TcpClient { NoDelay = true };
            try
            {
                await c.ConnectAsync(host, port, cancel).ConfigureAwait(false);
            }
            catch
            {
                // A failed or cancelled connect disposes the half-made client before the exception
                // reaches the caller.
                c.Dispose();
                throw;
            }
            return new NetGlobSocketTCP(c);
        }

        public bool IsConnected => Volatile.Read(ref disposed) == 0 && client.Connected;

        /// <summary>Raised once when the connection ends (closed by either side or broken).</summary>
        public event Action<NetGlobSocketTCP> DisconnectedEvent;

        /// <summary>The receive event for messages of type <typeparamref name="T"/> (one per type and socket).</summary>
        public ReceiveGlobEventStructure<T> GetReceiveEvent<T>()
        {
            lock (events)
            {
                // Keyed by the short type name, the same key Frame writes, so sender and receiver
                // must use types with the same Name for a message to arrive.
                var key = TypeKey(typeof(T));
                if (!events.TryGetValue(key, out var ev))
                    events[key] = ev = new ReceiveGlobEventStructure<T>();
                return (ReceiveGlobEventStructure<T>)ev;
            }
        }

        /// <summary>Sends a message, blocking until it is written.</summary>
        public void Send<T>(T message)
        {
            // Serializing before taking the lock keeps the lock held only for the write itself.
            var frame = Frame(message);
            // After Dispose the closing token is cancelled, so this wait throws
            // OperationCanceledException instead of blocking.
            sendLock.Wait(closing.Token);
            try
            {
                stream.Write(frame, 0, frame.Length);
                stream.Flush();
            }
            finally
            {
                sendLock.Release();
            }
        }

        public async Task SendAsync<T>(T message)
        {
            var frame = Frame(message);
            await sendLock.WaitAsync(closing.Token).ConfigureAwait(false);
            try
            {
                await stream.WriteAsync(frame, 0, frame.Length, closing.Token).ConfigureAwait(false);
                await stream.FlushAsync(closing.Token).ConfigureAwait(false);
            }
            finally
            {
                sendLock.Release();
            }
        }

        /// <summary>The length-prefixed frame of a message.</summary>
        static byte[] Frame<T>(T message)
        {
            var json = new JObject
            {
                ["type"] = TypeKey(typeof(T)),
                ["body"] = message == null ? JValue.CreateNull() : JToken.FromObject(message),
            };
            var payload = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
            var frame = new byte[4 + payload.Length];
            // Example: a 10-byte payload gives a 14-byte frame that starts with 0A 00 00 00.
            BinaryPrimitives.WriteInt32LittleEndian(frame, payload.Length);
            Buffer.BlockCopy(payload, 0, frame, 4, payload.Length);
            return frame;
        }

        static string TypeKey(Type t) => t.Name;

        async Task ReceiveLoop()
        {
            var header = new byte[4];
            try
            {
                while (!closing.IsCancellationRequested)
                {
                    // False means the peer closed the stream, which ends the loop quietly.
                    if (!await ReadExactly(header, 4).ConfigureAwait(false))
                        break;
                    var length = BinaryPrimitives.ReadInt32LittleEndian(header);
                    // A negative or oversized length means the stream is out of step; throwing
                    // ends the loop and closes the connection instead of allocating a huge buffer.
                    if (length < 0 || length > MaxFrameBytes)
                        throw new InvalidDataException($"Bad frame length {length}");
                    var payload = new byte[length];
                    if (!await ReadExactly(payload, length).ConfigureAwait(false))
                        break;
                    Dispatch(payload);
                }
            }
            catch (Exception e) when (!(e is OperationCanceledException) && Volatile.Read(ref disposed) == 0)
            {
                // Only unexpected failures on a still-open socket are reported; cancellation and
                // errors after a local Dispose fall to the silent catch below.
                DebugOutput.Warning($"NetGlobSocketTCP receive ended: {e.Message}");
            }
            catch (Exception)
            {
                // Closed locally.
            }
            // Reached on every exit path, so a remote close or a broken stream also raises
            // DisconnectedEvent.
            Dispose();
        }

        void Dispatch(byte[] payload)
        {
            JObject frame;
            try
            {
                frame = JObject.Parse(Encoding.UTF8.GetString(payload));
            }
            catch (JsonException e)
            {
                DebugOutput.Warning($"NetGlobSocketTCP dropped an unreadable message: {e.Message}");
                return;
            }
            // A frame without a string type, or with a type nobody registered, is dropped without
            // a warning.
            var type = frame.Value<string>("type");
            ReceiveGlobEvent ev;
            lock (events)
            {
                if (type == null || !events.TryGetValue(type, out ev))
                    return;
            }
            try
            {
                // The lock is released before raising. A JsonException from reading the body drops
                // only this message, but any other exception leaves Dispatch and ends the receive
                // loop.
                ev.Raise(frame["body"], remoteAddress, remotePort);
            }
            catch (JsonException e)
            {
                DebugOutput.Warning($"NetGlobSocketTCP could not read a '{type}' message: {e.Message}");
            }
        }

        async Task<bool> ReadExactly(byte[] buffer, int count)
        {
            var read = 0;
            while (read < count)
            {
                // ReadAsync may return fewer bytes than asked for, so the loop keeps reading until
                // count bytes are in; a return of 0 means the peer closed its side.
                var n = await stream.ReadAsync(buffer, read, count - read, closing.Token).ConfigureAwait(false);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        public void Dispose()
        {
            // The exchange makes Dispose idempotent: only the first caller cancels, closes the
            // client and raises the event.
            if (Interlocked.Exchange(ref disposed, 1) != 0)
                return;
            // Cancelling first lets the receive loop and any lock waiters see the close before the
            // client goes away.
            closing.Cancel();
            client.Dispose();
            DisconnectedEvent?.Invoke(this);
        }
    }
}
