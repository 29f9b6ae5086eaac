using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using System;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A static class that provides properties and methods for dealing with plugins
    /// </summary>
    public static class HostedApplicationsUtility
    {
        /// <summary>
        /// The directory in which plugin assemblies exist. This is based on the base directory
        /// of the application domain.
        /// </summary>
        public static String PluginsDirectory { get; } = LongPath.Combine(LongPath.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), PluginsRelativeLocation);

        /// <summary>
        /// The search pattern to find LabVIEW-compile DLLs
        /// </summary>
        public const string LabviewPluginsSearchPattern = "*.dll";

        /// <summary>
        /// The relative location below the root folder at which plugins should be searched for
        /// </summary>
        public const string PluginsRelativeLocation = "Addons";
    }
}
