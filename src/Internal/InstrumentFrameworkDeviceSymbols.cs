using NationalInstruments.SourceModel;
using System.Xml.Linq;

namespace NationalInstruments.InstrumentFramework.Internal;

/// <summary>
/// <para>Contains the symbols that the IF runtime requires during configuration time.</para>
/// </summary>
[ExportSymbolsAttribute(NamespaceName)]
internal sealed class InstrumentFrameworkDeviceSymbols : SymbolsExport
{
    public InstrumentFrameworkDeviceSymbols() { }

    public const string NamespaceName = "http://www.ni.com/InstrumentFramework/Core";
    /// <summary>
    /// All symbols in this class are qualified by this namespace; changing it changes their
    /// identity.
    /// </summary>
    private static readonly XNamespace _xmlNamespace = XNamespace.Get(NamespaceName);

    /// <summary>
    /// An identifier for a remote device server.
    /// </summary>
    public readonly static DynamicPropertySymbol<GrpcDeviceServerIdentifier> GrpcDeviceServerIdentifier = DynamicPropertySymbol
        .CreateBuilder<GrpcDeviceServerIdentifier>("Process.GrpcDeviceServerIdentifier", _xmlNamespace)
        .AsNonSemantic()
        .AsNonPersistent()
        .ToSymbol();
}
