using System.Collections.Generic;
using System.Threading.Tasks;
using NationalInstruments.Grpc.Device;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Publishes the devices of each connected gRPC device server to the host's discovery.
    /// </summary>
    internal interface IGrpcDeviceServerDiscoveryBackEndFactory
    {
        /// <summary>
        /// Adds a discovery back end for the server's devices.
        /// </summary>
        void AddBackEnd(GrpcDeviceServerIdentifier server, IEnumerable<DeviceProperties> devices);

        /// <summary>
        /// Removes the server's discovery back end.
        /// </summary>
        Task RemoveBackEndAsync(GrpcDeviceServerIdentifier server);

        /// <summary>
        /// Gives the server's discovery back end its current devices.
        /// </summary>
        void RefreshBackEnd(GrpcDeviceServerIdentifier server, IEnumerable<DeviceProperties> devices);
    }
}
