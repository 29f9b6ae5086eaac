using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An interface that supports exchanging driver attribute configuration.
    /// </summary>
    public interface IDriverAttributeCollection : IConfigurationExchange
    {
        /// <summary>
        /// Configure each driver attribute.
        /// </summary>
        /// <param name="driverOperations">The driver operations object that is passed to each driver attribute.</param>
        /// <param name="channelParameters">IChannelParameters that represents settings that are different for each channel</param>
        void Configure(IDriverOperations driverOperations, IChannelParameters channelParameters);

        /// <summary>
        /// Query the hardware for driver attribute values.
        /// </summary>
        /// <param name="driverOperations">The driver operations object that is passed to each driver attribute.</param>
        /// <param name="channelParameters">IChannelParameters that represents settings that are different for each channel</param>
        void Query(IDriverOperations driverOperations, IChannelParameters channelParameters);

        /// <summary>
        /// Create the instrument framework view model for driver attributes.
        /// </summary>
        /// <param name="instrument">The instrument to be passed into the view model attribute create methods.</param>
        /// <param name="parent">The parent of this view model attribute.</param>
        IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent);

        /// <summary>
        /// Gets a enumerable of all driver attributes with a true synchronization flag
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDriverAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Duplicate the Driver Attribute Collection that is passed in
        /// </summary>
        /// <returns>Duplicated DriverAttributeCollection</returns>
        IDriverAttributeCollection Duplicate();
    }
}
