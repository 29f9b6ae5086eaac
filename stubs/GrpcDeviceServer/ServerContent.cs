// Stand-in for the device server: what the server is given to serve.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GrpcDeviceServer
{
    /// <summary>
    /// The devices and installed software a stand-in server serves. The server reads it anew on each call.
    /// </summary>
    public sealed class ServerContent
    {
        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        public List<Device> Devices { get; set; } = new List<Device>();

        /// <summary>
        /// Gets or sets the installed software.
        /// </summary>
        public List<Software> Software { get; set; } = new List<Software>();

        /// <summary>
        /// Reads the content from a JSON file.
        /// </summary>
        public static ServerContent Load(string path)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            return JsonSerializer.Deserialize<ServerContent>(File.ReadAllText(path), options) ?? new ServerContent();
        }
    }
}
