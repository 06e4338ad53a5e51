using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;
using Xunit;

namespace Velletra.Tests.UnityRendering
{
    public class UnityWebRequestTests
    {
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Serves one request: 200 with a text body on /hello, 404 otherwise.</summary>
        private static async Task ServeOnce(HttpListener listener)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            bool found = context.Request.Url.AbsolutePath == "/hello";
            context.Response.StatusCode = found ? 200 : 404;
            context.Response.ContentType = "text/plain";
            context.Response.AddHeader("X-Echo", context.Request.Headers["X-Customer-Domain"] ?? "none");
            byte[] body = Encoding.UTF8.GetBytes(found ? "hello body" : "missing");
            context.Response.ContentLength64 = body.Length;
            await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>Polls isDone as the product does.</summary>
        private static async Task WaitDone(UnityWebRequest request)
        {
            DateTime deadline = DateTime.UtcNow.AddSeconds(10);
            while (!request.isDone && DateTime.UtcNow < deadline)
            {
                await Task.Delay(10);
            }
            Assert.True(request.isDone);
        }

        [Fact]
        public async Task GetReturnsStatusHeadersAndBodyAndFlagsHttpErrors()
        {
            int port = FreePort();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();

                Task served = ServeOnce(listener);
                using (UnityWebRequest ok = UnityWebRequest.Get("http://127.0.0.1:" + port + "/hello"))
                {
                    ok.SetRequestHeader("X-Customer-Domain", "acme");
                    Assert.Equal(UnityWebRequest.Result.InProgress, ok.result);
                    UnityWebRequestAsyncOperation operation = ok.SendWebRequest();
                    await WaitDone(ok);
                    Assert.True(operation.isDone);
                    Assert.Equal(UnityWebRequest.Result.Success, ok.result);
                    Assert.Equal(200, ok.responseCode);
                    Assert.Null(ok.error);
                    Assert.Equal("hello body", ok.downloadHandler.text);
                    Assert.Equal("acme", ok.GetResponseHeader("x-echo"));
                    Assert.StartsWith("text/plain", ok.GetResponseHeader("Content-Type"));
                    Assert.Throws<InvalidOperationException>(() => ok.SendWebRequest());
                }
                await served;

                served = ServeOnce(listener);
                using (UnityWebRequest missing = UnityWebRequest.Get("http://127.0.0.1:" + port + "/nothing"))
                {
                    missing.SendWebRequest();
                    await WaitDone(missing);
                    Assert.Equal(UnityWebRequest.Result.ProtocolError, missing.result);
                    Assert.Equal(404, missing.responseCode);
                    Assert.Equal("missing", missing.downloadHandler.text);
                    Assert.Contains("404", missing.error);
                }
                await served;
            }
        }

        [Fact]
        public async Task UnreachableHostIsAConnectionError()
        {
            int port = FreePort();
            using (UnityWebRequest request = UnityWebRequest.Get("http://127.0.0.1:" + port + "/"))
            {
                request.SendWebRequest();
                await WaitDone(request);
                Assert.Equal(UnityWebRequest.Result.ConnectionError, request.result);
                Assert.Equal(0, request.responseCode);
                Assert.False(string.IsNullOrEmpty(request.error));
            }
        }
    }
}
