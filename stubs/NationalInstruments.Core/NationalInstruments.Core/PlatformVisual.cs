// Stand-in for NationalInstruments.Core.PlatformVisual of the maker's core assembly: a visual of the host's UI.
using System.Windows;
using System.Windows.Media;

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

        /// <summary>
        /// The visual itself.
        /// </summary>
        public FrameworkElement Visual => AsFrameworkElement;

        /// <summary>
        /// The visual that holds this one.
        /// </summary>
        public PlatformVisual Parent => new PlatformVisual(VisualTreeHelper.GetParent(AsFrameworkElement) as FrameworkElement);

        /// <summary>
        /// The width the visual is laid out at.
        /// </summary>
        public float Width => (float)AsFrameworkElement.ActualWidth;

        /// <summary>
        /// The height the visual is laid out at.
        /// </summary>
        public float Height => (float)AsFrameworkElement.ActualHeight;
    }
}
