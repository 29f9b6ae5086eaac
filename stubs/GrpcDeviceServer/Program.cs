// Stand-in for the device server: the program that serves the content of a JSON file.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace GrpcDeviceServer
{
    /// <summary>
    /// Starts the stand-in server by hand: GrpcDeviceServer content.json [port].
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The port the framework connects to when none is given.
        /// </summary>
        private const int DefaultPort = 31763;

        public static async Task<int> Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: GrpcDeviceServer <content.json> [port]");
                return 2;
            }

            var content = ServerContent.Load(args[0]);
            int port = args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : DefaultPort;
            var app = DeviceServer.Build(content, port, inProcess: false);
            await app.StartAsync();
            Console.WriteLine($"Serving {content.Devices.Count} devices and {content.Software.Count} software packages on 127.0.0.1:{DeviceServer.GetPort(app)}; Ctrl+C stops.");
            await app.WaitForShutdownAsync();
            return 0;
        }
    }
}
