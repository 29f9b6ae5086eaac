// Stand-in for the maker's configuration tool launcher (NiMaxLauncherUtilities): the tool is not installed here.
using System;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// Launches the configuration tool at a device.
    /// </summary>
    public static class NiMaxLauncherUtilities
    {
        /// <summary>Whether the tool is installed; it is not, here.</summary>
        public static bool IsInstalled => false;

        /// <summary>The tool's argument that selects the item: its name.</summary>
        public static Task<string> FormatMaxArgumentAsync(ICompositionHost host, ISystemModelContent content) => Task.FromResult(content?.Name);

        /// <summary>Launches the tool; it is not installed here.</summary>
        public static Task LaunchApplicationAsync(string argument, int timeoutMilliseconds) =>
            Task.FromException(new InvalidOperationException("The configuration tool is not installed."));
    }
}
