namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Identifies a channel source, such as "Dev1/ai0", by the source, the product identifier of
    /// its device and the gRPC device server the device is on.
    /// </summary>
    public sealed record SourceIdentificationInformation
    {
        /// <summary>
        /// Identifies a source of a local device.
        /// </summary>
        public SourceIdentificationInformation(string source, ulong productIdentifier)
            : this(source, productIdentifier, GrpcDeviceServerIdentifier.Default)
        {
        }

        /// <summary>
        /// Identifies a source of a device on the given server.
        /// </summary>
        public SourceIdentificationInformation(string source, ulong productIdentifier, GrpcDeviceServerIdentifier server)
        {
            Source = source;
            ProductIdentifier = productIdentifier;
            Server = server;
        }

        /// <summary>
        /// The source.
        /// </summary>
        public string Source { get; init; }

        /// <summary>
        /// The product identifier of the source's device.
        /// </summary>
        public ulong ProductIdentifier { get; init; }

        /// <summary>
        /// The server the source's device is on.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; init; }
    }
}
