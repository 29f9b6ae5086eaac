// Stand-in for NationalInstruments.SourceModel.SymbolsExport of the host's source model.
namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// The base of a class that exports the symbols of a namespace.
    /// </summary>
    public abstract class SymbolsExport
    {
    }
}
