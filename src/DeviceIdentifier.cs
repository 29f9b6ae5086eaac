namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Identifies a device by its name and the gRPC device server it is on. Two identifiers are
    /// equal when both the name and the server are equal.
    /// </summary>
    public sealed record DeviceIdentifier
    {
        /// <summary>
        /// Creates the identifier of the named device on the given server.
        /// </summary>
        public DeviceIdentifier(string name, GrpcDeviceServerIdentifier server)
        {
            Name = name;
            Server = server;
        }

        /// <summary>
        /// Creates the identifier of the device that the identification information names.
        /// </summary>
        public DeviceIdentifier(DeviceIdentificationInformation deviceIdentificationInformation)
            : this(deviceIdentificationInformation.Name, deviceIdentificationInformation.Server)
        {
        }

        /// <summary>
        /// The name of the device.
        /// </summary>
        public string Name { get; init; }

        /// <summary>
        /// The server the device is on; <see cref="GrpcDeviceServerIdentifier.Default"/> for a local device.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; init; }
    }
}
