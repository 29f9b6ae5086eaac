using System.Windows;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// Lets a dialog window be closed with the Escape key.
    /// </summary>
    public static class EscapableWindowExtensions
    {
        /// <summary>
        /// Closes the window when Escape is pressed in it.
        /// </summary>
        /// <param name="window">The window.</param>
        public static void AddEscapableWindowBehavior(this Window window)
        {
            window.PreviewKeyDown += (sender, e) =>
            {
                if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                    window.Close();
                }
            };
        }
    }
}
