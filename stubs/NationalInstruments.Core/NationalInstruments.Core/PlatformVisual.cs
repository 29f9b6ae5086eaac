// Stand-in for NationalInstruments.Core.PlatformVisual of the maker's core assembly: a visual of the host's UI.
using System.Windows;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A visual of the host's UI.
    /// </summary>
    public sealed class PlatformVisual
    {
        /// <summary>
        /// Wraps the element.
        /// </summary>
        public PlatformVisual(FrameworkElement element)
        {
            AsFrameworkElement = element;
        }

        /// <summary>
        /// The visual as a WPF element.
        /// </summary>
        public FrameworkElement AsFrameworkElement { get; }
    }
}
