namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents an object that describes a channel, independent of its association to an instrument.
    /// Many channel parameter types implement this interface. For example there is one for alias lists,
    /// one for ranges, one for thermocouple, etc.
    /// </summary>
    /// <remarks>
    /// The channel related properties present in this interface are useful so that the pin-map aware methods have the
    /// ability to operate on a channel parameter basis instead of repetitively parsing channel info strings. There are
    /// two cases when the Channel uses both its actual Name and the Site Info, and when it does not i.e.,
    /// when there are chassis/module in the channel info string.
    /// </remarks>

    public interface IChannelParameters
    {
        /// <summary>
        /// Gets a string value that represents the channel name associated with the channel parameter information.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a value indicating whether the channel is enabled.
        /// </summary>
        /// <remarks>
        /// Some drivers will always return true because the channel parameter class does not contain this information,
        /// but the driver may require it to filter out disabled channels.
        /// </remarks>
        bool Enabled { get; }

        /// <summary>
        /// Gets a string value that represents the source attribute information i.e. the site piece of the channel info string.
        /// </summary>
        /// <remarks>
        /// Some drivers will always return string.Empty because the channel parameter class does not contain this information,
        /// but the driver may require it to filter out disabled channels.
        /// </remarks>
        string Source { get; }
    }
}
