using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// The parameters of a pin-centric export to TestStand: the sessions to export, the pin map, the channel filter
    /// and the export directory.
    /// </summary>
    public sealed class TestStandPinCentricExportParameters
    {
        /// <summary>
        /// Constructs the parameters.
        /// </summary>
        /// <param name="sessionExportInformation">The sessions to export.</param>
        /// <param name="pinMapService">The pin map service with the active pin map.</param>
        /// <param name="filter">Selects the channels to export.</param>
        /// <param name="exportDirectoryPath">The directory the configuration file is exported to.</param>
        public TestStandPinCentricExportParameters(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation, IPinMapService pinMapService, Predicate<IChannel> filter, string exportDirectoryPath)
        {
            Verifier.VerifyArgumentIsNotNull(sessionExportInformation, nameof(sessionExportInformation));
            Verifier.VerifyArgumentIsNotNull(pinMapService, nameof(pinMapService));
            SessionExportInformation = sessionExportInformation;
            PinMapService = pinMapService;
            // Without a filter every channel is exported.
            Filter = filter ?? (channel => true);
            ExportDirectoryPath = exportDirectoryPath;
        }

        /// <summary>
        /// Gets the sessions to export.
        /// </summary>
        public IEnumerable<ITestStandSessionExportInformation> SessionExportInformation { get; }

        /// <summary>
        /// Gets the pin map service with the active pin map.
        /// </summary>
        public IPinMapService PinMapService { get; }

        /// <summary>
        /// Gets the filter that selects the channels to export.
        /// </summary>
        public Predicate<IChannel> Filter { get; }

        /// <summary>
        /// Gets the directory the configuration file is exported to.
        /// </summary>
        public string ExportDirectoryPath { get; }
    }
}
