/*
 * Provides a do-nothing driver operations implementation. Each of its three collection methods
 * ignores its arguments and returns an empty sequence, so callers that enumerate the results find
 * no active sessions, driver configurations or potential sessions, and get no error even when
 * passed null.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    internal sealed class NullTestStandDriverOperations : ITestStandDriverOperations
    {
        public IEnumerable<ITestStandActiveSessionInformation> CollectActiveSessionInformation()
        {
            return Enumerable.Empty<ITestStandActiveSessionInformation>();
        }

        public IEnumerable<TestStandDriverConfiguration> CollectDriverConfigurations(TestStandPinCentricExportParameters parameters, IReadOnlyDictionary<string, IEnumerable<string>> pinsToExportByChannelSource)
        {
            return Enumerable.Empty<TestStandDriverConfiguration>();
        }

        public IEnumerable<ITestStandPotentialSession> CollectPotentialSessions(IEnumerable<ITestStandSessionExportInformation> sessionExportInformation)
        {
            return Enumerable.Empty<ITestStandPotentialSession>();
        }
    }
}
