using System.Collections.Generic;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Connects to remote gRPC device servers, keeps the list of known servers and reports their devices and software.
    /// </summary>
    public interface IGrpcDeviceServerManager
    {
        /// <summary>
        /// Gets or sets the user's default server.
        /// </summary>
        GrpcDeviceServerIdentifier DefaultServer { get; set; }

        /// <summary>
        /// Resolves the hostname to the name that identifies its server.
        /// </summary>
        Task<string> ResolveHostnameAsync(string hostname);

        /// <summary>
        /// Connects to the server, or returns the existing connection.
        /// </summary>
        Task<GrpcDeviceServerInfo> ConnectAsync(GrpcDeviceServerIdentifier server);

        /// <summary>
        /// Gets the known servers.
        /// </summary>
        IEnumerable<GrpcDeviceServerIdentifier> GetAllServers();

        /// <summary>
        /// Gets the connection to a connected server.
        /// </summary>
        /// <exception cref="KeyNotFoundException">The server is not connected.</exception>
        GrpcDeviceServerInfo GetAlreadyConnectedServerInfo(GrpcDeviceServerIdentifier server);

        /// <summary>
        /// Gets whether the server is connected.
        /// </summary>
        bool IsServerConnected(GrpcDeviceServerIdentifier server);

        /// <summary>
        /// Disconnects the server and forgets it.
        /// </summary>
        Task RemoveServerAsync(GrpcDeviceServerIdentifier server);
    }
}
