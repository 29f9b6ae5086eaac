// Stand-in for NationalInstruments.Shell.DocumentEditSite of the host's UI shell: a plain stand-in.
using NationalInstruments.Composition;

namespace NationalInstruments.Shell
{
    /// <summary>
    /// A shell window, where documents are edited.
    /// </summary>
    public class DocumentEditSite
    {
        /// <summary>Gets or sets the composition host of the window.</summary>
        public ICompositionHost Host { get; set; }
    }
}
