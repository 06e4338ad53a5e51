// Stands in for the Velletra server (a server that is not rebuilt): REST, the live room socket and
// the notify socket, serving on 127.0.0.1 only. Run: --port 5080 --seed seed.json; then
// "say <email> <text>" on its input is what that member says (the transcription stand-in).
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Velletra.Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string seed = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[++i]);
                else if (args[i] == "--seed")
                    seed = args[++i];
            }
            if (seed == null)
            {
                Console.Error.WriteLine("Usage: --port <port> --seed <seed.json>");
                return 2;
            }

            var app = Build(ServerData.Load(seed), port);
            Console.WriteLine($"Velletra server stand-in on http://127.0.0.1:{port}/");
            // What a member says, for the transcription stand-in: "say <email> <text>" on standard input.
            var state = app.Services.GetRequiredService<ServerState>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var said = line.Split(' ', 3);
                    var user = said.Length == 3 && said[0] == "say" ? state.Data.users.FirstOrDefault(u => u.email == said[1]) : null;
                    Console.WriteLine(user == null ? "say <email of a user> <text>" : $"Transcribed in {state.Live.Transcription.Say(user._id, said[2])} space(s).");
                }
            }) { IsBackground = true }.Start();
            app.Run();
            return 0;
        }

        /// <summary>The server over <paramref name="data"/>, listening on 127.0.0.1:<paramref name="port"/> (0 picks a free port); not started.</summary>
        public static WebApplication Build(ServerData data, int port)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            var state = new ServerState(data);
            state.Notify = new NotifyHub(state);
            state.Live = new LiveRooms(state);
            builder.Services.AddSingleton(state);
            var app = builder.Build();
            app.UseWebSockets();
            app.Lifetime.ApplicationStopping.Register(() =>
            {
                state.Notify.AbortAll();
                state.Live.AbortAll();
            });

            app.Map("/api/notify", (HttpContext ctx) => ServeSocket(ctx, () => state.Notify.Serve(ctx)));
            app.Map("/api/live/{room}/v2", (HttpContext ctx) => ServeSocket(ctx, () => state.Live.Serve(ctx, ctx.Request.RouteValues["room"]?.ToString())));
            RestEndpoints.MapAll(app, state);
            return app;
        }

        private static Task ServeSocket(HttpContext ctx, Func<Task> serve)
        {
            if (!ctx.WebSockets.IsWebSocketRequest)
            {
                ctx.Response.StatusCode = 400;
                return Task.CompletedTask;
            }
            return serve();
        }
    }
}
