using System.Collections.Generic;
using System.Linq;
using global::Grpc.Core;
using global::Grpc.Net.Client;
using NationalInstruments.Grpc.Device;
using static NationalInstruments.Grpc.Device.SessionUtilities;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Represents the server connection information from grpc, used to discover devices.
    /// </summary>
    public class GrpcDeviceServerInfo
    {
        /// <summary>
        /// Gets the default value.
        /// </summary>
        public static readonly GrpcDeviceServerInfo Uninitialized =
            CreateDisconnected(GrpcDeviceServerIdentifier.Default, StatusCode.Unavailable);

        /// <summary>
        /// Creates a GrpcDeviceServerInfo that represents a time when we are not connected to a known server.
        /// </summary>
        /// <param name="server">The server.</param>
        /// <param name="status">The status code of the disconnected state.</param>
        /// <returns>A GrpcDeviceServerInfo in a disconnected state.</returns>
        public static GrpcDeviceServerInfo CreateDisconnected(
            GrpcDeviceServerIdentifier server,
            StatusCode status = StatusCode.Unavailable)
        {
            // A disconnected info has no channel or session client, and empty device,
            // supported-device and software lists, so callers can enumerate them without null
            // checks.
            return new GrpcDeviceServerInfo(server, null, null,
                Enumerable.Empty<DeviceProperties>(),
                Enumerable.Empty<IDeviceDescriptor>(),
                Enumerable.Empty<SoftwareProperties>(),
                new Status(status, string.Empty));
        }

        /// <summary>
        /// Gets if this is a newly connected server or an updated status of an existing server.
        /// </summary>
        public bool IsNewConnection { get; internal set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GrpcDeviceServerInfo"/> class.
        /// </summary>
        /// <param name="server">The server information.</param>
        /// <param name="channel">The channel to the gRPC device server.</param>
        /// <param name="sessionClient">An interface to invoke methods on the device server.</param>
        /// <param name="devices">The discovered list of devices.</param>
        /// <param name="supportedDevices">The devices supported by the server.</param>
        /// <param name="software">The discovered list of software.</param>
        /// <param name="grpcStatus">The current status of client with the device server.</param>
        public GrpcDeviceServerInfo(
            GrpcDeviceServerIdentifier server,
            GrpcChannel? channel,
            SessionUtilitiesClient? sessionClient,
            IEnumerable<DeviceProperties> devices,
            IEnumerable<IDeviceDescriptor> supportedDevices,
            IEnumerable<SoftwareProperties> software,
            Status grpcStatus)
        {
            // Only the server is checked; the enumerables and status are stored as given, so a
            // null list here reaches consumers of AllDevices, SupportedDevices or Software.
            Verifier.VerifyArgumentIsNotNull(server, nameof(server));

            Server = server;
            Channel = channel;
            SessionClient = sessionClient;
            // The sequences are kept as passed, not copied, so a lazy or changing source is
            // evaluated each time a consumer enumerates it.
            AllDevices = devices;
            Software = software;
            GrpcStatus = grpcStatus;
            // Supported devices come from the caller, not from the connection info; the second
            // constructor passes them separately for this reason.
            SupportedDevices = supportedDevices;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GrpcDeviceServerInfo"/> class.
        /// </summary>
        /// <param name="serverConnectionInfo">The server connection information retrieved from grpc.</param>
        /// <param name="supportedDevices">The devices supported by the server.</param>
        public GrpcDeviceServerInfo(
           GrpcServerConnectionInfo serverConnectionInfo,
           IEnumerable<IDeviceDescriptor> supportedDevices)
        : this(serverConnectionInfo.Server,
               serverConnectionInfo.Channel,
               serverConnectionInfo.SessionClient,
               serverConnectionInfo.Devices,
               supportedDevices,
               serverConnectionInfo.Software,
               serverConnectionInfo.Status)
        {
        }

        /// <summary>
        /// Gets all the properties about the server.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; }

        /// <summary>
        /// Gets the channel.
        /// </summary>
        public GrpcChannel? Channel { get; }

        /// <summary>
        /// Gets the client used to invoke methods on the device server.
        /// </summary>
        public SessionUtilitiesClient? SessionClient { get; }

        /// <summary>
        /// Gets all the discovered devices.
        /// </summary>
        public IEnumerable<DeviceProperties> AllDevices { get; }

        /// <summary>
        /// Gets a supported list of devices.
        /// </summary>
        public IEnumerable<IDeviceDescriptor> SupportedDevices { get; }

        /// <summary>
        /// Gets a supported list of software.
        /// </summary>
        public IEnumerable<SoftwareProperties> Software { get; }

        /// <summary>
        /// Gets the grpc status.
        /// </summary>
        public Status GrpcStatus { get; }

        /// <summary>
        /// Gets the grpc status code.
        /// </summary>
        public StatusCode StatusCode => GrpcStatus.StatusCode;

        /// <summary>
        /// Gets the grpc status message.
        /// </summary>
        public string StatusMessage => GrpcStatus.Detail;
    }
}
