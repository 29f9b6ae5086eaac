/*
 * Describes a time axis read from a stored configuration, giving the base an empty identifier and
 * keeping the lexicon and JSON container it came from.
 */
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
namespace NationalInstruments.InstrumentFramework.Axis.Internal
{
    internal sealed class TimeAxisSpecificationFromConfiguration : TimeAxisSpecification,
        IAxisSpecificationFromConfiguration
    {
        public TimeAxisSpecificationFromConfiguration(IConfigurationLexicon lexicon, JContainer container) : base(string.Empty)
        {
            Lexicon = lexicon;
            Container = container;
        }

        [CanBeNull]
        public IConfigurationLexicon Lexicon { get; }

        [CanBeNull]
        public JContainer Container { get; }

        public override AxisConfiguration CreateAxisConfiguration()
        {
            // Lexicon and Container are not read here; the new configuration also gets an empty
            // identifier.
            var result = new TimeAxisConfiguration(string.Empty);
            return result;
        }
    }
}
