using System;

namespace Velletra.Comm.Comm
{
    /// <summary>The request got no HTTP answer at all (connection refused, DNS, timeout...).</summary>
    public class NetworkRequestException : Exception
    {
        public NetworkRequestException(string message) : base(message)
        {
        }

        public NetworkRequestException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
