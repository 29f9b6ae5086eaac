/*
 * Holds the data of one active TestStand session as read-only properties: its device names, its
 * channels and its resource name. The sequences are stored by reference as passed in, so later
 * changes to a caller's collection show through.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Defines data information from the currently active TestStand session to expose to external collection.
    /// </summary>
    [DebuggerDisplay("ResourceName = {ResourceName}")]
    public sealed class TestStandActiveSessionInformation : ITestStandActiveSessionInformation
    {
        public TestStandActiveSessionInformation(IEnumerable<string> deviceNames, IEnumerable<string> channels, string resourceName)
        {
            // Only null is rejected; empty sequences and an empty resource name are accepted.
            Verifier.VerifyArgumentIsNotNull(deviceNames, nameof(deviceNames));
            Verifier.VerifyArgumentIsNotNull(channels, nameof(channels));
            Verifier.VerifyArgumentIsNotNull(resourceName, nameof(resourceName));
            DeviceNames = deviceNames;
            Channels = channels;
            ResourceName = resourceName;
        }

        public IEnumerable<string> DeviceNames { get; }
        public IEnumerable<string> Channels { get; }
        public string ResourceName { get; }
    }
}
