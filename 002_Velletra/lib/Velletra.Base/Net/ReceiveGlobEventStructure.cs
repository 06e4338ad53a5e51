using System;
using System.Net;
using Newtonsoft.Json.Linq;
using Velletra.Base.Core;

namespace Velletra.Base.Net
{
    /// <summary>
    /// The receive event of one message type on a <see cref="NetGlobSocketTCP"/>.
    /// </summary>
    public abstract class ReceiveGlobEvent
    {
        internal abstract void Raise(JToken body, IPAddress source, int port);
    }

    /// <summary>
    /// The receive event for messages of type <typeparamref name="T"/>.
    /// </summary>
    public class ReceiveGlobEventStructure<T> : ReceiveGlobEvent
    {
        public delegate void ReceiveEventEventDelegate(T message, IPAddress srcaddr, int port);

        /// <summary>Raised on the socket's receive thread for each message of this type.</summary>
        public event ReceiveEventEventDelegate Event;

        internal override void Raise(JToken body, IPAddress source, int port)
        {
            var handlers = Event;
            if (handlers == null)
                return;
            var message = body.ToObject<T>();
            foreach (ReceiveEventEventDelegate h in handlers.GetInvocationList())
            {
                try
                {
                    h(message, source, port);
                }
                catch (Exception e)
                {
                    DebugOutput.Error($"Handler for {typeof(T).Name} failed: {e}");
                }
            }
        }
    }
}
