using System;
using System.IO;

namespace Velletra.Comm.Comm
{
    /// <summary>
    /// Makes requests for each HTTP verb: without a body, with a text body (JSON unless told
    /// otherwise) or with a binary body.
    /// </summary>
    public interface INetworkRequestImplementation
    {
        INetworkRequest Get(Uri uri);
        INetworkRequest Post(Uri uri, string body, string contentType);
        INetworkRequest Post(Uri uri, Stream binaryBody);
        INetworkRequest Put(Uri uri, string body, string contentType);
        INetworkRequest Patch(Uri uri, string body, string contentType);
        INetworkRequest Delete(Uri uri);
        INetworkRequest Delete(Uri uri, string body, string contentType);
    }
}
