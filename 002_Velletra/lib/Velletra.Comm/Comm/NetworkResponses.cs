using System.IO;

namespace Velletra.Comm.Comm
{
    /// <summary>A whole response read as text.</summary>
    public class NetworkResponseCompleteString
    {
        public int code;
        public string @yield;
    }

    /// <summary>A whole response read as bytes.</summary>
    public class NetworkResponseCompleteBinary
    {
        public int code;
        public string contenttype;
        public Stream @yield;
    }

    /// <summary>A response whose body is read while it arrives.</summary>
    public class NetworkResponseStream
    {
        public int Code { get; set; }
        public Stream Data { get; set; }
        public long ContentLength { get; set; }
        public string ContentType { get; set; }
    }
}
