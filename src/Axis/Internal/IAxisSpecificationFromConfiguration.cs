using JetBrains.Annotations;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.Axis.Internal
{
    /// <summary>
    /// An axis specification built from stored settings, which are applied to the axis it creates.
    /// </summary>
    internal interface IAxisSpecificationFromConfiguration
    {
        /// <summary>
        /// Gets the lexicon the settings were stored with.
        /// </summary>
        [CanBeNull]
        IConfigurationLexicon Lexicon { get; }

        /// <summary>
        /// Gets the stored settings.
        /// </summary>
        [CanBeNull]
        JContainer Container { get; }
    }
}
