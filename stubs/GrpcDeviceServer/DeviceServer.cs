// Stand-in for the device server: starts it on 127.0.0.1 over plaintext HTTP/2.
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GrpcDeviceServer
{
    /// <summary>
    /// A stand-in device server, run in the caller's process.
    /// </summary>
    public sealed class DeviceServer : IAsyncDisposable
    {
        private readonly WebApplication _app;

        private DeviceServer(WebApplication app)
        {
            _app = app;
            Port = GetPort(app);
        }

        /// <summary>
        /// Gets the port the server listens on.
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// Starts a server on 127.0.0.1 that serves the given content. Port 0 takes a free port.
        /// </summary>
        public static async Task<DeviceServer> StartAsync(ServerContent content, int port = 0)
        {
            var app = Build(content, port, inProcess: true);
            await app.StartAsync().ConfigureAwait(false);
            return new DeviceServer(app);
        }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await _app.StopAsync().ConfigureAwait(false);
            await _app.DisposeAsync().ConfigureAwait(false);
        }

        internal static WebApplication Build(ServerContent content, int port, bool inProcess)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(options =>
                options.Listen(IPAddress.Loopback, port, listen => listen.Protocols = HttpProtocols.Http2));
            builder.Services.AddGrpc();
            builder.Services.AddSingleton(content);
            if (inProcess)
            {
                // Leaves Ctrl+C and the process signals to the host process.
                builder.Services.AddSingleton<IHostLifetime, InProcessLifetime>();
            }

            var app = builder.Build();
            app.MapGrpcService<SessionUtilitiesService>();
            app.MapGrpcService<CalibrationOperationsRestrictedService>();
            return app;
        }

        internal static int GetPort(WebApplication app)
        {
            return new Uri(app.Urls.First()).Port;
        }

        private sealed class InProcessLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

            public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }
    }
}
