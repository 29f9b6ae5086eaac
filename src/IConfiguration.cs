namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This defines the base interface for an instrument driver to mark the configuration which is supported by the driver.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Gets the display name associated with this configuration.
        /// </summary>
        string Label { get; }
    }
}
