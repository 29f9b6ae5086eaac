using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class acts as a container for the parameters used by all ChannelService derived
    /// classes.  It's used to have a header-less constructor for all of those class implementations.
    /// </summary>
    public abstract class ChannelConstructorParameters
    {
        /// <summary>
        /// Bundles the shared channel creation arguments so derived channel services can take one
        /// object in their constructors.
        /// </summary>
        protected ChannelConstructorParameters(
            string name,
            string alias,
            string source,
            int channelIndex,
            IChannelCollection channelCollection,
            INameValidator nameValidator,
            ulong productIdentifier,
            DevicePresence devicePresence,
            IQueryService instrumentServices)
        {
            Name = name;
            Alias = alias;
            Source = source;
            ChannelIndex = channelIndex;
            ChannelCollection = channelCollection;
            NameValidator = nameValidator;
            // The unsigned identifier is cast to long, so values above long.MaxValue become
            // negative.
            ProductIdentifier = (long)productIdentifier;
            DevicePresence = devicePresence;
            InstrumentServices = instrumentServices;
        }

        /// <summary>
        /// Gets the channel name being defined.
        /// </summary>
        public string Name
        {
            get;
        }

        public string Alias
        {
            get;
        }

        /// <summary>
        /// Gets the physical source being defined. Examples:
        ///    * PXI2Slot4/ai1
        ///    * COM3/@1
        /// </summary>
        public string Source
        {
            get;
        }

        /// <summary>
        /// Gets an index defined by the order that the channels are created in the driver.
        /// </summary>
        public int ChannelIndex
        {
            get;
        }

        public IChannelCollection ChannelCollection
        {
            get;
        }

        public INameValidator NameValidator
        {
            get;
        }

        public long ProductIdentifier
        {
            get;
        }

        public DevicePresence DevicePresence
        {
            get;
        }
        public IQueryService InstrumentServices
        {
            get;
        }

        /// <summary>
        /// The returned attribute is read only in monitor mode, accepts the full long range, is
        /// unitless, and starts at ProductIdentifier.
        /// </summary>
        public IIntegerAttribute CreateProductIdentifierAttribute(string identifier)
        {
            return AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ClearAndUpdateThenResume,
                new HelpSource(identifier),
                UnitsFactory.CreateMetricUnits(Units.None),
                long.MinValue,
                long.MaxValue,
                ProductIdentifier);
        }
    }
}
