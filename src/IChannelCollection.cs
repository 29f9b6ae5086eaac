namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface represents the channel collection that is owned by the instrument in a driver.
    /// </summary>
    public interface IChannelCollection
    {
        /// <summary>
        /// This property will be updated by the framework to the active source list in the instrument.
        /// </summary>
        IEnumerable<string> ActiveSources { get; }

        /// <summary>
        /// This property will be updated by framework to the used device list in the instrument.
        /// </summary>
        IEnumerable<string> ActiveDevices { get; }

        /// <summary>
        /// This property will be updated by framework to the used source devices in the instrument for pin map matching.
        /// </summary>
        IEnumerable<string> DevicesForPinMapMatching { get; }

        /// <summary>
        /// This property returns all of the channels in this collection.
        /// </summary>
        IEnumerable<IChannel> Channels { get; }

        /// <summary>
        /// Gets all the hardware channels in the collection.
        /// </summary>
        IEnumerable<IHardwareChannel> HardwareChannels { get; }

        /// <summary>
        /// Gets a value indicating whether the collection supports adding channels.
        /// </summary>
        /// <remarks>
        /// This property should be overridden if the Channel Collection does not support adding channels,
        /// e.g. the DMM instrument only supports one channel and cannot be expanded.
        /// Fixed Channel Collections should set this property to return false. By default, Channel Collections are expandable.
        /// </remarks>
        bool CanAddChannel { get; }

        /// <summary>
        /// Gets a value indicating whether the collection supports removing channels.
        /// </summary>
        /// <remarks>
        /// This property should be overridden if the Channel Collection does not support removing channels,
        /// e.g. the DMM instrument only supports one channel and cannot be removed.
        /// Fixed Channel Collections should return false. By default, Channel Collections are expandable and collapsible.
        /// </remarks>
        bool CanRemoveChannel { get; }

        /// <summary>
        /// Gets a value which determines if the channels are allowed to be enabled for use in a sequence or allowed
        /// to be disabled to skip an operation.
        /// </summary>
        bool CanEnableDisableChannel { get; }

        /// <summary>
        /// A string constant used to describe the channels in this collection for display on the instrument panel.
        /// The framework has no requirement that individual channels in the same channel collection share a type.
        /// For example, a "Channel" in the NI-DMM channel collection could be a DMM, Counter, or Scanner.
        /// This string is used to display the type of the selected channel in the settings view with the channel's name.
        /// </summary>
        /// <example>
        /// The following example is from NI-Digital:
        /// <para></para>
        /// <c>return "Pins";</c>
        /// </example>
        string ChannelType { get; }

        /// <summary>
        /// Gets the grpcDeviceServerIdentifierAttribute, which is added to the InstrumentIdentifier's Channel.
        /// This represents the grpc device server on which the driver is managing the hardware.  
        /// </summary>
        GrpcDeviceServerIdentifierAttribute Server { get; }
    }
}
