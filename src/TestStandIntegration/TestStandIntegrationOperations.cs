using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Driver specific operations used when exporting sessions to TestStand.
    /// </summary>
    public interface ITestStandDriverOperations
    {
        /// <summary>
        /// Collects information about the active instrument sessions.
        /// </summary>
        IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformation();

        /// <summary>
        /// Collects the driver configurations for the pins to export.
        /// </summary>
        /// <param name="parameters">The pin centric export parameters.</param>
        /// <param name="pinsToExportByChannelSource">The pins to export, keyed by channel source.</param>
        IEnumerable<TestStandDriverConfiguration> CollectDriverConfigurations(
            TestStandPinCentricExportParameters parameters,
            IReadOnlyDictionary<string, IEnumerable<string>> pinsToExportByChannelSource);

        /// <summary>
        /// Collects the potential sessions for the given export information.
        /// </summary>
        /// <param name="sessionExportInformation">The session export information.</param>
        IEnumerable<ITestStandPotentialSession> CollectPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation);
    }

    /// <summary>
    /// Operations used to integrate instrument sessions with TestStand.
    /// </summary>
    public interface ITestStandIntegrationOperations
    {
        /// <summary>
        /// Gets whether integration is supported.
        /// </summary>
        bool IsIntegrationSupported { get; }

        /// <summary>
        /// Collects the potential sessions for the given export information.
        /// </summary>
        /// <param name="sessionExportInformation">The session export information.</param>
        IEnumerable<ITestStandPotentialSession> CollectPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation);

        /// <summary>
        /// Collects the export information of the sessions.
        /// </summary>
        IEnumerable<ITestStandSessionExportInformation> CollectTestStandSessionExportInformation();

        /// <summary>
        /// Collects the driver configurations for the given export parameters.
        /// </summary>
        /// <param name="parameters">The pin centric export parameters.</param>
        IEnumerable<TestStandDriverConfiguration> CollectDriverConfigurations(TestStandPinCentricExportParameters parameters);

        /// <summary>
        /// Gets the pins to export, keyed by channel source.
        /// </summary>
        /// <param name="parameters">The pin centric export parameters.</param>
        IReadOnlyDictionary<string, IEnumerable<string>> GetPinsToExportByChannelSource(TestStandPinCentricExportParameters parameters);

        /// <summary>
        /// Collects information about the active instrument sessions.
        /// </summary>
        IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformation();
    }

    /// <summary>
    /// Provides the TestStand integration operations.
    /// </summary>
    public interface ITestStandIntegrationOperationsProvider
    {
        /// <summary>
        /// Gets the TestStand integration operations.
        /// </summary>
        ITestStandIntegrationOperations TestStandIntegrationOperations { get; }

        /// <summary>
        /// Gets or sets whether a TestStand edit is in progress.
        /// </summary>
        bool TestStandEditModeInProgress { get; set; }

        /// <summary>
        /// Gets the object to lock on while the sessions are collected for an export.
        /// </summary>
        object SynchronizationOperationsObject { get; }

        /// <summary>
        /// Collects the export information of the sessions, given the active sessions.
        /// </summary>
        /// <param name="activeSessionInformations">The active instrument sessions.</param>
        IEnumerable<ITestStandSessionExportInformation> CollectTestStandSessionExportInformation(IEnumerable<ITestStandActiveSessionInformation> activeSessionInformations);

        /// <summary>
        /// Collects the attributes to export for the given channel sources.
        /// </summary>
        /// <param name="sourceNames">The sources of the channels of the session.</param>
        IReadOnlyCollection<IAttributeDisplayInformation> CollectAttributesForTestStandExport(IEnumerable<string> sourceNames);
    }
}
