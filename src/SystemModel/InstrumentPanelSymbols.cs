using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SourceModel;
using static NationalInstruments.SourceModel.Persistence.PropertySerializers;
using Ssm = NationalInstruments.InstrumentFramework.SystemModel;

namespace NationalInstruments.InstrumentFramework.SystemModel
{
    /// <summary>
    /// SourceModel symbols in the instrument panel feature namespace.
    /// </summary>
    [ExportSymbols(Ssm.InstrumentPanelSystemModelNamespaceSchema.ParsableNamespaceName)]

    // NOTE: CR 746004
#pragma warning disable 618
    public sealed class InstrumentPanelSymbols : SymbolsExport
    {
        /// <summary>
        /// Identifies a property that specifies the unique factory identifiers for the supported system soft front panels.
        /// </summary>
        public static readonly DynamicPropertySymbol<IEnumerable<string>> SupportedSoftFrontPanels
            = DynamicPropertySymbol.CreateBuilder<IEnumerable<string>>("InstrumentPanelSymbols.SupportedSoftFrontPanels", Ssm.InstrumentPanelSystemModelNamespaceSchema.XmlNamespace)
            .WithDefaultValue(Enumerable.Empty<string>().ToList())
            .WithSerializer(StringEnumerableSerializer)
            .AsSealed()
            .ToSymbol();

        /// <summary>
        /// Identifies a property that defines the priority of the SupportedSoftFrontPanels. Consists of a superset of the items in SupportedSoftFrontPanels.
        /// </summary>
        public static readonly DynamicPropertySymbol<IEnumerable<string>> PrioritizedSoftFrontPanels
            = DynamicPropertySymbol.CreateBuilder<IEnumerable<string>>("InstrumentPanelSymbols.PrioritizedSoftFrontPanels", Ssm.InstrumentPanelSystemModelNamespaceSchema.XmlNamespace)
            .WithDefaultValue(Enumerable.Empty<string>().ToList())
            .WithSerializer(StringEnumerableSerializer)
            .AsSealed()
            .ToSymbol();
    }
}
