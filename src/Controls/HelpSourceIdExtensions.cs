using System.Windows;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// Tags an element with the help id that context help shows for it.
    /// </summary>
    public static class HelpSourceIdExtensions
    {
        /// <summary>
        /// The attached help id of an element.
        /// </summary>
        public static readonly DependencyProperty HelpSourceIdProperty = DependencyProperty.RegisterAttached(
            "HelpSourceId", typeof(string), typeof(HelpSourceIdExtensions), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Sets the help id of <paramref name="element"/> and, unless they set their own, of the elements within it.
        /// </summary>
        public static void SetHelpSourceId(this FrameworkElement element, string helpSourceId)
        {
            element.SetValue(HelpSourceIdProperty, helpSourceId);
        }
    }
}
