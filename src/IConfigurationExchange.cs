using Newtonsoft.Json.Linq;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface that models a configuration file on disk
    /// </summary>
    public interface IConfigurationExchange
    {
        /// <summary>
        /// Loads configuration from a JObject
        /// </summary>
        /// <param name="container">
        /// JObject containing the configuration data
        /// </param>
        void ExchangeConfiguration(IConfigurationLexicon lexicon,
                                   JContainer container,
                                   bool export);
    }
}
