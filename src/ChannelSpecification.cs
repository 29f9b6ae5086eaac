using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Channel specification for MOC instrument.
    /// </summary>
    [ProxyShareable]
    public class ChannelSpecification : IChannelSpecification
    {
        /// <summary>
        /// Constructor for a channel specification with the device present.
        /// </summary>
        public ChannelSpecification()
        {
            // Only the parameterless constructor marks the device as live; the other constructors
            // leave DevicePresence at its enum default.
            DevicePresence = DevicePresence.Live;
            // The parameterless constructor sets this fixed product identifier; the name-only
            // constructor leaves it at zero.
            ProductIdentifier = 4294963202ul;
            // Every constructor sets Index to -1, so an unassigned channel is told apart from one
            // at index zero.
            Index = -1;
        }

        /// <summary>
        /// Constructor for a channel specification.
        /// </summary>
        /// <param name="name">Name for the specification.</param>
        public ChannelSpecification(string name)
        {
            // Only Name is set here; Source, Function and Alias stay null until a derived class
            // sets them.
            Name = name;
            Index = -1;
        }

        /// <summary>
        /// Constructor for a channel specification.
        /// </summary>
        /// <param name="source">Name of the source/location of the channel.</param>
        /// <param name="function">User readable name of the purpose of the channel.</param>
        ///  <param name="productIdentifier">Product identifier.</param>
        /// <param name="devicePresence">Device presence.</param>
        public ChannelSpecification(string source, string function, ulong productIdentifier, DevicePresence devicePresence)
        {
            Source = source;
            Function = function;
            ProductIdentifier = productIdentifier;
            DevicePresence = devicePresence;
            Index = -1;
        }

        /// <summary>
        /// Name of the channel.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Index of the channel.
        /// </summary>
        public int Index { get; protected set; }

        /// <summary>
        /// Alias name for the channel.
        /// </summary>
        public string Alias { get; protected set; }

        /// <summary>
        /// Name of the source/location of the channel.
        /// </summary>
        public string Source { get; protected set; }

        /// <summary>
        /// User readable name of the purpose of this channel.
        /// </summary>
        public string Function { get; protected set; }

        /// <summary>
        /// Product identifier.
        /// </summary>
        public ulong ProductIdentifier { get; protected set; }

        /// <summary>
        /// Device presence.
        /// </summary>
        public DevicePresence DevicePresence { get; protected set; }
    }
}
