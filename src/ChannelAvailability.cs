namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Enumerations used to determine the availability of a channel.
    /// </summary>
    public enum ChannelAvailability
    {
        /// <summary>
        /// Indicates that the channel is available.
        /// </summary>
        Available,

        /// <summary>
        /// Indicates that the channel presence is incompatible for selected pin map.
        /// </summary>
        Incompatible,

        /// <summary>
        /// Indicates that the channel presence is unavailable.
        /// </summary>
        Unavailable,

        /// <summary>
        /// Indicates that the device is not supported.
        /// NOTE: Instrument plug-ins are NOT expected to perform pin map aware channel availability checks, this enum is listed for completeness.
        /// </summary>
        Unsupported
    }
}
