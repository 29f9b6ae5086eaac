/*
 * Defines the pin-centric TestStand configuration file, written with the .measconfig extension.
 * Each export packages the exportable sessions with the host's active pin map service, the channel
 * filter and the export directory. It then asks the integration operations for driver
 * configurations and merges the results into a dictionary keyed by plugin identifier. That
 * dictionary persists across exports until ClearDriverConfiguration empties it. The element list
 * reads from it, together with version data, a timestamp and the unified task content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    /// <summary>
    /// Represents the content of a TestStand Configuration file for TestStand plug-in.
    /// </summary>
    internal sealed class TestStandPinCentricConfigurationFileDefinition : BaseTestStandConfigurationFileDefinition
    {
        private static readonly Version _fileDefinitionCanonicalVersion = new Version(1, 0, 0, 0);
        private static readonly Version _fileDefinitionMinimumSupportedVersion = new Version(1, 0, 0, 0);

        /// <summary>
        /// The filter and export directory are not checked here and are passed unchanged into every
        /// set of export parameters.
        /// </summary>
        private readonly Predicate<IChannel> _filter;
        private readonly string _exportDirectoryPath;
        private readonly string _applicationName;
        private readonly Version _applicationVersion;
        /// <summary>
        /// Holds exactly one merged configuration per plugin identifier, so repeated exports for
        /// the same plugin are combined rather than added as new entries.
        /// </summary>
        private readonly IDictionary<string, TestStandDriverConfiguration> _driverConfigurations = new Dictionary<string, TestStandDriverConfiguration>();

        public TestStandPinCentricConfigurationFileDefinition(string fileName, string unifiedTaskFileContent, string applicationName, Version applicationVersion, Predicate<IChannel> filter, string exportDirectoryPath) : base(fileName, unifiedTaskFileContent)
        {
            _filter = filter;
            _exportDirectoryPath = exportDirectoryPath;
            _applicationName = applicationName;
            _applicationVersion = applicationVersion;
        }

        /// <summary>
        /// A new instance is built on each read; the base class's ApplicationName reads through it.
        /// </summary>
        protected override TestStandVersionInformation VersionInformation => new TestStandVersionInformation(_applicationName, _applicationVersion, _fileDefinitionCanonicalVersion, _fileDefinitionMinimumSupportedVersion);

        public override string FileExtension => ".measconfig";

        public override void ClearDriverConfiguration()
        {
            _driverConfigurations.Clear();
        }

        protected override void ExportSessionConfiguration(NationalInstruments.Composition.ICompositionHost host, ITestStandIntegrationOperations testStandIntegrationOperations, IEnumerable<ITestStandSessionExportInformation> exportableSessions)
        {
            var exportParameters = new TestStandPinCentricExportParameters(exportableSessions, host.GetActivePinMapService(), _filter, _exportDirectoryPath);

            var driverConfigurations = testStandIntegrationOperations.CollectDriverConfigurations(exportParameters);

            AddDriverConfigurations(driverConfigurations);
        }

        private void AddDriverConfigurations(IEnumerable<TestStandDriverConfiguration> driverConfigurations)
        {
            // Example: a first export returning A1, A2 and B1 stores A = Merge(A1, A2) and B =
            // Merge(B1). A second export returning A3 replaces A with the stored A merged with A3
            // and leaves B unchanged.
            foreach (var driverConfigurationsByPluginId in driverConfigurations.GroupBy(driverConfiguration => driverConfiguration.PluginId))
            {
                if (_driverConfigurations.TryGetValue(driverConfigurationsByPluginId.Key, out var existingDriverConfiguration))
                {
                    _driverConfigurations[driverConfigurationsByPluginId.Key] = existingDriverConfiguration.MergeWith(driverConfigurationsByPluginId);
                }
                else
                {
                    _driverConfigurations[driverConfigurationsByPluginId.Key] = TestStandDriverConfiguration.Merge(driverConfigurationsByPluginId);
                }
            }
        }

        protected override IEnumerable<IConfigurationElement> CreateTestStandConfigurationElementList()
        {
            // The timestamp is local time formatted with the invariant culture. It is taken when
            // the list is built, so each read of the element list carries a new time.
            var driverConfigurationElementList = new List<IConfigurationElement>
            {
                new ConfigurationElement("PluginIdentifier", new ConfigurationSingleValue("{0F5FF741-996D-4375-B943-7E751C9F058C}")),
                new ConfigurationElement("DriverConfigurations", new ConfigurationCollectionValue(_driverConfigurations.Values.Select(driverConfiguration => driverConfiguration.ToConfiguration()))),
                new ConfigurationElement("VersionInformation", VersionInformation.ToConfiguration()),
                new ConfigurationElement("Timestamp", new ConfigurationSingleValue(DateTime.Now.ToString(CultureInfo.InvariantCulture))),
                new ConfigurationElement("File", new ConfigurationSingleValue(UnifiedTaskFileContent)),
            };

            return driverConfigurationElementList;
        }
    }
}
