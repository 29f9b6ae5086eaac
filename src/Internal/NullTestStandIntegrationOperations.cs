/*
 * Reports TestStand integration as unsupported and answers every query with an empty, non-null
 * result. Callers can therefore enumerate or index the results without null checks. Every argument
 * is ignored.
 */
using NationalInstruments.InstrumentFramework.TestStandIntegration;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Defines a <see cref="ITestStandIntegrationProvider"/> used when the TestStand Integration Plug-in is not installed.
    /// </summary>
    internal sealed class NullTestStandIntegrationOperations : ITestStandIntegrationOperations
    {
        /// <inheritdoc cref="ITestStandIntegrationProvider.IsIntegrationSupported"/>
        public bool IsIntegrationSupported => false;

        /// <inheritdoc cref="ITestStandIntegrationProvider.CollectPotentialSessions"/>
        public IEnumerable<ITestStandPotentialSession> CollectPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            // The export information is ignored, and no potential sessions are produced.
            return Enumerable.Empty<ITestStandPotentialSession>();
        }

        /// <inheritdoc cref="ITestStandIntegrationProvider.CollectDriverConfigurations"/>
        public IEnumerable<TestStandDriverConfiguration> CollectDriverConfigurations(TestStandPinCentricExportParameters parameters)
        {
            // The parameters are not read, so no driver configurations are returned for any
            // pin-centric export.
            return Enumerable.Empty<TestStandDriverConfiguration>();
        }

        /// <inheritdoc cref="ITestStandIntegrationProvider.CollectTestStandSessionExportInformation"/>
        public IEnumerable<ITestStandSessionExportInformation> CollectTestStandSessionExportInformation()
        {
            // Yields an empty sequence without enumerating anything.
            return Enumerable.Empty<ITestStandSessionExportInformation>();
        }

        /// <inheritdoc cref="ITestStandIntegrationProvider.GetPinsToExportByChannelSource"/>
        public IReadOnlyDictionary<string, IEnumerable<string>> GetPinsToExportByChannelSource(TestStandPinCentricExportParameters parameters)
        {
            // Uses the shared, read-only empty immutable dictionary, so lookups by any channel
            // source find no pins.
            return ImmutableDictionary<string, IEnumerable<string>>.Empty;
        }

        /// <inheritdoc cref="ITestStandIntegrationOperations.CollectActiveSessionInformation"/>
        public IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformation()
        {
            // No active sessions are ever reported.
            return Enumerable.Empty<ITestStandActiveSessionInformation>();
        }
    }
}
