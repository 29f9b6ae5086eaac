namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Identifies a device by its name, its product identifier and the gRPC device server it is on.
    /// Device lists are keyed by it, so the same name may stand for different devices on different servers.
    /// </summary>
    public sealed record DeviceIdentificationInformation
    {
        /// <summary>
        /// Identifies a local device.
        /// </summary>
        public DeviceIdentificationInformation(string name, ulong productIdentifier)
            : this(name, productIdentifier, GrpcDeviceServerIdentifier.Default)
        {
        }

        /// <summary>
        /// Identifies a device on the given server.
        /// </summary>
        public DeviceIdentificationInformation(string name, ulong productIdentifier, GrpcDeviceServerIdentifier server)
        {
            Name = name;
            ProductIdentifier = productIdentifier;
            Server = server;
        }

        /// <summary>
        /// Identifies the device that the identifier names, with its product identifier.
        /// </summary>
        public DeviceIdentificationInformation(DeviceIdentifier deviceIdentifier, ulong productIdentifier)
            : this(deviceIdentifier.Name, productIdentifier, deviceIdentifier.Server)
        {
        }

        /// <summary>
        /// Identifies the device that the creation information describes.
        /// </summary>
        public DeviceIdentificationInformation(IDeviceCreationInformation deviceCreationInformation)
            : this(deviceCreationInformation.DeviceName, deviceCreationInformation.ProductIdentifier, deviceCreationInformation.Server)
        {
        }

        /// <summary>
        /// Identifies the device that the device information describes.
        /// </summary>
        public DeviceIdentificationInformation(IDeviceInformation deviceInformation)
            : this(deviceInformation.Name, deviceInformation.ProductIdentifier, deviceInformation.Server)
        {
        }

        /// <summary>
        /// The name of the device.
        /// </summary>
        public string Name { get; init; }

        /// <summary>
        /// The product identifier of the device.
        /// </summary>
        public ulong ProductIdentifier { get; init; }

        /// <summary>
        /// The server the device is on; <see cref="GrpcDeviceServerIdentifier.Default"/> for a local device.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; init; }
    }
}
