// Stand-in for NationalInstruments.Linking.IQualifiedScopeService of the host's project model.
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.Linking
{
    /// <summary>
    /// A scope of the project, such as a target, with the envoy of the item that makes it.
    /// </summary>
    public interface IQualifiedScopeService
    {
        /// <summary>Gets the envoy of the item that makes the scope.</summary>
        Envoy Envoy { get; }
    }
}
