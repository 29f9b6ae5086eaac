namespace NationalInstruments.InstrumentFramework
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// This interface defines the behavior for exchanging attribute value used by the <see cref="IAttributeSource.CloneTo"/> method.
    /// </summary>
    public interface IAttributeExchange
    {
        /// <summary>
        /// Exchanges the value of the attribute. This method can be used to import or export the specified IAttribute.
        /// </summary>
        /// <param name="lexicon">The token storage for reading and writing properties.</param>
        /// <param name="container">The <see cref="JContainer"/> where the attribute value resides.</param>
        /// <param name="key">The key to the container element containing the value of this attribute to import or to export the configuration into.</param>
        /// <param name="export">Indicates whether to export or import the configuration. A value of true exports the configuration, while false imports it.</param>
        void ExchangeValue(IConfigurationLexicon lexicon, JContainer container, string key, bool export);
    }
}
