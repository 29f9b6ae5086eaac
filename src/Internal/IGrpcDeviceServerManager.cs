using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Keeps the connections to the gRPC device servers, one in-flight connection per server.
    /// </summary>
    public interface IGrpcDeviceServerManager
    {
        /// <summary>
        /// The server that new instruments use when nothing names another.
        /// </summary>
        GrpcDeviceServerIdentifier DefaultServer { get; }

        /// <summary>
        /// Resolves the hostname to the identifier that names its machine.
        /// </summary>
        Task<string> ResolveHostnameAsync(string hostname);

        /// <summary>
        /// Connects to the server, or joins the connection already being made, and gives its information.
        /// </summary>
        Task<GrpcDeviceServerInfo> ConnectAsync(GrpcDeviceServerIdentifier server);

        /// <summary>
        /// Gives the information of a server already connected.
        /// </summary>
        GrpcDeviceServerInfo GetAlreadyConnectedServerInfo(GrpcDeviceServerIdentifier server);

        /// <summary>
        /// Whether the server is connected.
        /// </summary>
        bool IsServerConnected(GrpcDeviceServerIdentifier server);
    }
}
