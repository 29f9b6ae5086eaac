// Stand-in for the window behaviours of the maker's core assembly (AddEscapableWindowBehavior, AddStudioWindowInputBindings).
using System.Windows;
using System.Windows.Input;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Behaviours of the host's dialog windows.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// Closes the window when the user presses Escape.
        /// </summary>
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

        /// <summary>
        /// Adds the host application's input bindings to the window; the stand-in host has none.
        /// </summary>
        public static void AddStudioWindowInputBindings(this Window window)
        {
        }
    }
}
