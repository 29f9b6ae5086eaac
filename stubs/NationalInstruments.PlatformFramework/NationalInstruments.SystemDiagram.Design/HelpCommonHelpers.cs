// Stand-in for NationalInstruments.SystemDiagram.Design.HelpCommonHelpers of the host's help: it has no online help links.
using NationalInstruments.Composition;
using NationalInstruments.Core;

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// The host's links to online help.
    /// </summary>
    public static class HelpCommonHelpers
    {
        /// <summary>The link to the user manual of the help id; null, since the stand-in host has none.</summary>
        public static string GetMoreHelpLink(string helpId, ICompositionHost host) => null;

        /// <summary>The link to the specifications of the help id; null, since the stand-in host has none.</summary>
        public static string GetSpecificationsLink(string helpId, ICompositionHost host) => null;

        /// <summary>Opens the link in the web browser.</summary>
        public static void InvokeNIHelpLink(ICompositionHost host, string link) => LaunchWebBrowserHelpers.LaunchWebBrowser(link);
    }
}
