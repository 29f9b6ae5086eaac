// Stand-in for the curator of the host's system model: the model that holds system model content.
using NationalInstruments.Composition;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// The model that holds system model content.
    /// </summary>
    public interface ISystemModelContentCurator
    {
        /// <summary>
        /// Gets the composition host of the model.
        /// </summary>
        ICompositionHost Host { get; }
    }
}
