using System;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// The server's answer to a refused request (its JSON body), thrown by the REST clients:
    /// HTTP status, a short code ("InvalidCredentials", "TokenRequired", ...) and a message.
    /// </summary>
    public class ErrorInfo : Exception
    {
        public int status;
        public string code;
        public string message;
        public string additionalData;

        public ErrorInfo()
        {
        }

        public ErrorInfo(string message)
        {
            this.message = message;
        }

        public override string Message => message ?? code ?? $"Error {status}";

        public override string ToString() => $"ErrorInfo {status} {code}: {message}";
    }
}
