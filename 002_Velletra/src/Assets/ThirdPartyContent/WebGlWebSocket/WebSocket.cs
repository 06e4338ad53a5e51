/*
 * Declares a WebSocket whose constructor, send and close methods do nothing; receives return an
 * empty string or empty array, and error has no setter.
 */
using System;
using System.Collections;

namespace Assets.ThirdPartyContent.WebGlWebSocket
{
    public class WebSocket
    {
        public WebSocket(Uri url)
        {

        }

        public void SendString(string str)
        {

        }

        public string RecvString()
        {
            return "";
        }

        public void Send(byte[] buffer)
        {

        }

        public byte[] Recv()
        {
            return new byte[0];
        }

        public IEnumerator Connect()
        {
            // Yields once, so a coroutine running Connect ends after one step.
            yield return 0;
        }

        public void Close()
        {

        }

        public string error
        {
            get;
        }
    }
}
