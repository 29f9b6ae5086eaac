// Stand-in for NationalInstruments.Core.PlatformVisual of the maker's core assembly: a visual of the host's UI.
using System.Windows;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A visual of the host's UI.
    /// </summary>
    public readonly struct PlatformVisual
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

        /// <summary>
        /// The data context of the element.
        /// </summary>
        public object DataContext => AsFrameworkElement?.DataContext;
    }
}
