namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for driver attribute.
    /// </summary>
    public interface IDriverAttribute : IAttribute
    {
        /// <summary>
        /// Returns a grouping identifier that categorizes the driver attribute.
        /// </summary>
        string Grouping { get; }

        /// <summary>
        /// Returns a unique identifier that identifies the driver attribute.
        /// </summary>
        string Tag { get; }

        /// <summary>
        /// Returns the key that serialization system uses to find the identified driver attribute.
        /// </summary>
        string SerializationKey { get; }

        /// <summary>
        /// Configure the driver attribute.
        /// </summary>
        /// <param name="driverOperations">IDriverOperations for the device that contains the driver attribute.</param>
        /// <param name="channelParameters">IChannelParameters that represents settings that are different for each channel</param>
        void Configure(IDriverOperations driverOperations, IChannelParameters channelParameters = null);

        /// <summary>
        /// Query the driver attribute to identify if the attribute needs to be configured.
        /// Requests are made directly to driver, so all instrument attributes are refreshed.
        /// </summary>
        /// <param name="driverOperations">IDriverOperations for the device that contains the driver attribute.</param>
        /// <param name="channelParameters">IChannelParameters that represents settings that are different for each channel</param>
        void Query(IDriverOperations driverOperations, IChannelParameters channelParameters = null);

        /// <summary>
        /// Duplicate the driver attribute
        /// </summary>
        /// <returns>Duplicated driver attribute</returns>
        IDriverAttribute Duplicate();
    }
}
