using System.Collections.Generic;

using Grpc.Core;
using Grpc.Net.Client;

using NationalInstruments.Grpc.Device;
using static NationalInstruments.Grpc.Device.SessionUtilities;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Represents a connection to a gRPC device server.
    /// </summary>
    /// <param name="Server">An identifier for the connected server.</param>
    /// <param name="Channel">The gPRC structure that represents our connection to the device server.</param>
    /// <param name="SessionClient">An object that allows us to use the gRPC interface on this connection.</param>
    /// <param name="Devices">The list of devices available on this server.</param>
    /// <param name="Software">The software info of this server.</param>
    /// <param name="Status">Represents any errors encountered in the establishment of this connection.</param>
    public sealed record GrpcServerConnectionInfo(
        GrpcDeviceServerIdentifier Server,
        GrpcChannel Channel,
        SessionUtilitiesClient SessionClient,
        IEnumerable<DeviceProperties> Devices,
        IEnumerable<SoftwareProperties> Software,
        Status Status)
    {
        /// <summary>
        /// Builds a placeholder for a server that could not be reached: channel and session client
        /// are null, so callers must check Status before using them.
        /// </summary>
        public static GrpcServerConnectionInfo CreateDisconnected(GrpcDeviceServerIdentifier server, StatusCode status = StatusCode.Unavailable)
        {
            // Empty device and software lists let callers enumerate without null checks.
            return new GrpcServerConnectionInfo(server, null, null,
                System.Linq.Enumerable.Empty<DeviceProperties>(),
                System.Linq.Enumerable.Empty<SoftwareProperties>(),
                new Status(status, string.Empty));
        }
    }
}
