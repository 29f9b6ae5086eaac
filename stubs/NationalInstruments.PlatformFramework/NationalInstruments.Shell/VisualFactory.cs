// Stand-in for NationalInstruments.Shell.VisualFactory of the host's UI shell: a plain stand-in.
using NationalInstruments.Core;

namespace NationalInstruments.Shell
{
    /// <summary>
    /// Makes a new visual each time one is asked for.
    /// </summary>
    public abstract class VisualFactory
    {
        /// <summary>
        /// Makes a new visual.
        /// </summary>
        public abstract PlatformVisual Create();
    }
}
