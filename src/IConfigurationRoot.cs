using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the root Lexicon node of the configuration file.
    /// </summary>
    public interface IConfigurationRoot : IConfigurationExchange
    {
        /// <summary>
        /// Represents the Instrument Configuration node.
        /// </summary>
        IConfigurationExchange InstrumentConfiguration { get; }

        /// <summary>
        /// Represents the Driver Configuration node.
        /// </summary>
        IConfigurationExchange DriverConfiguration { get; }
    }
}
