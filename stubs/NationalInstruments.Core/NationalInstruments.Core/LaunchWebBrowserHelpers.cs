// Stand-in for NationalInstruments.Core.LaunchWebBrowserHelpers of the maker's core assembly: opens the system's browser.
using System.Diagnostics;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Opens web pages in the user's browser.
    /// </summary>
    public static class LaunchWebBrowserHelpers
    {
        /// <summary>
        /// Opens the page in the browser the system opens links with.
        /// </summary>
        public static void LaunchWebBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
