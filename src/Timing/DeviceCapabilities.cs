using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Timing
{
    /// <summary>
    /// Represents the direction of a channel or stream.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Read direction.
        /// </summary>
        Read,

        /// <summary>
        /// Write direction.
        /// </summary>
        Write
    }

    /// <summary>
    /// Specifies the device's capabilities.
    /// </summary>
    public interface IDeviceCapabilities
    {
        /// <summary>
        /// Gets the default timing type of the device.
        /// </summary>
        TimingType DefaultSampleTimingType { get; }

        /// <summary>
        /// Returns an enumeration of the sample timing types supported by the device for the specified channels.
        /// </summary>
        /// <param name="channels">Channels to get supported sample timing types for.</param>
        IEnumerable<TimingType> SupportedTimingTypes(IEnumerable<IChannel> channels);

        /// <summary>
        /// Gets the interval to poll for readiness for the specified source.
        /// </summary>
        /// <param name="source">Source to poll.</param>
        double GetPollInterval(string source);
    }
}
