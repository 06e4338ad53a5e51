/*
 * Runs the server program in-process on the seed data and gives communication tests its endpoint,
 * a login helper and a network implementation. Start must be awaited before Endpoint or Login is
 * used, and DisposeAsync stops the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.RestApi;
using Velletra.Server;

namespace Velletra.Tests.Comm
{
    /// <summary>The server stand-in over the shipped seed file, on a free loopback port.</summary>
    public sealed class ServerFixture : IAsyncDisposable
    {
        public const string Email = "alice@example.com", Password = "velletra-demo";

        private readonly WebApplication app;

        private ServerFixture(WebApplication app, ServerData data)
        {
            this.app = app;
            Data = data;
        }

        public ServerData Data { get; }
        public RestApiEndpoint Endpoint { get; private set; }
        public INetworkRequestImplementation Net { get; } = new FrameworkNetworkRequestImplementation();

        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time, so the seed is found in
        /// the source tree: three levels up, then stubs/Server/seed.json.
        /// </summary>
        private static string SeedPath([CallerFilePath] string here = null) =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "stubs", "Server", "seed.json"));

        public static async Task<ServerFixture> Start(Action<ServerData> adjust = null)
        {
            var data = ServerData.Load(SeedPath());
            // adjust runs on the loaded data before the server is built, so a test can change the
            // seed without touching the file.
            adjust?.Invoke(data);
            var app = Program.Build(data, 0);
            await app.StartAsync();
            // Only the port of the first bound address is used; the endpoint's host is always
            // 127.0.0.1.
            var address = new Uri(app.Services.GetService(typeof(IServer)) is IServer s ? s.Features.Get<IServerAddressesFeature>().Addresses.First() : null);
            return new ServerFixture(app, data) { Endpoint = RestApiEndpoint.ParseFromHostname($"127.0.0.1:{address.Port}") };
        }

        public async Task<RestApiEndpoint> Login(string email = Email, string password = Password)
        {
            var token = await new RestUserCommunication(Endpoint, Net).PostLocalAccountLoginAsync(new RestUserCommunication.LoginRequest { email = email, password = password });
            // The returned endpoint carries the session token, while Endpoint itself stays without
            // one.
            return Endpoint.WithAuthorization(token.token);
        }

        public async ValueTask DisposeAsync()
        {
            await app.StopAsync();
            await app.DisposeAsync();
        }
    }
}
