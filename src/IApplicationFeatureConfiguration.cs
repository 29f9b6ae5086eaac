namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This defines the interface for configuring application features.
    /// </summary>
    public interface IApplicationFeatureConfiguration : IConfigurationExchange
    {
        /// <summary>
        /// Gets the supported application feature.
        /// </summary>
        string Feature { get; }
    }
}
