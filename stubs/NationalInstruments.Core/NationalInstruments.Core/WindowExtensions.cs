// Stand-in for the window input bindings of the maker's core assembly (AddStudioWindowInputBindings).
using System.Windows;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Behaviours of the host's dialog windows.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// Adds the host application's input bindings to the window; the stand-in host has none.
        /// </summary>
        public static void AddStudioWindowInputBindings(this Window window)
        {
        }
    }
}
