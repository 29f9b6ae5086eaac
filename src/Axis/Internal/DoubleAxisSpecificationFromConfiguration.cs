/*
 * Describes a double-valued axis read from a stored configuration, keeping the lexicon and JSON
 * container it came from beside the base specification. CreateAxisConfiguration returns a new
 * DoubleAxisConfiguration built with its parameterless constructor and takes nothing from Lexicon
 * or Container.
 */
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
namespace NationalInstruments.InstrumentFramework.Axis.Internal
{
    internal sealed class DoubleAxisSpecificationFromConfiguration : DoubleAxisSpecification,
        IAxisSpecificationFromConfiguration
    {
        public DoubleAxisSpecificationFromConfiguration(IConfigurationLexicon lexicon, JContainer container)
        {
            // Either argument may be null, since neither is checked here.
            Lexicon = lexicon;
            Container = container;
        }

        [CanBeNull]
        public IConfigurationLexicon Lexicon { get; }

        [CanBeNull]
        public JContainer Container { get; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Minor Code Smell", "S3400:Methods should not return constants",
            Justification = "Instances of this type will be loaded from .famxml")]
        public override AxisConfiguration CreateAxisConfiguration()
        {
            var result = new DoubleAxisConfiguration();
            return result;
        }
    }
}
