using System.Threading.Tasks;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Opens the connections to gRPC device servers and reads their devices and software.
    /// </summary>
    internal interface IGrpcDeviceServerConnector
    {
        /// <summary>
        /// Resolves the hostname to its host name, or gives the hostname back when it cannot be resolved.
        /// </summary>
        Task<string> ResolveHostnameAsync(string hostname);

        /// <summary>
        /// Connects to the server and reads its devices and software.
        /// </summary>
        Task<GrpcServerConnectionInfo> GetServerConnectionInfoAsync(GrpcDeviceServerIdentifier server);

        /// <summary>
        /// Reads the devices and software of a connected server again, on its existing channel.
        /// </summary>
        Task<GrpcServerConnectionInfo> GetUpdatedServerInfoAsync(GrpcDeviceServerInfo info);
    }
}
