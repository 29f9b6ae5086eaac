/*
 * Defines the session-centric TestStand configuration file, written with the .instudioTask
 * extension. Each export asks the integration operations for potential sessions built from the
 * exportable sessions, and appends them to a list that grows across exports until
 * ClearDriverConfiguration empties it. The element list carries that list and its count, version
 * data, a timestamp, the file name, the unified task file's own extension and its content.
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
    internal sealed class TestStandSessionCentricConfigurationFileDefinition : BaseTestStandConfigurationFileDefinition
    {
        private static readonly Version _fileDefinitionCanonicalVersion = new Version(1, 1, 0, 0);
        private static readonly Version _fileDefinitionMinimumSupportedVersion = new Version(1, 1, 0, 0);

        private readonly string _unifiedTaskFileExtension;
        private readonly string _applicationName;
        private readonly Version _applicationVersion;
        private readonly IList<ITestStandPotentialSession> _potentialSessions = new List<ITestStandPotentialSession>();

        /// <summary>
        /// The extension parameter comes before the content, unlike in the base constructor. Only
        /// the extension is checked here; the base checks the file name and content.
        /// </summary>
        public TestStandSessionCentricConfigurationFileDefinition(string fileName, string unifiedTaskFileExtension, string unifiedTaskFileContent, string applicationName, Version applicationVersion) : base(fileName, unifiedTaskFileContent)
        {
            Verifier.VerifyArgumentIsNotNull(unifiedTaskFileExtension, nameof(unifiedTaskFileExtension));

            _unifiedTaskFileExtension = unifiedTaskFileExtension;
            _applicationName = applicationName;
            _applicationVersion = applicationVersion;
        }

        protected override TestStandVersionInformation VersionInformation => new TestStandVersionInformation(_applicationName, _applicationVersion, _fileDefinitionCanonicalVersion, _fileDefinitionMinimumSupportedVersion);

        public override string FileExtension => ".instudioTask";

        public override void ClearDriverConfiguration()
        {
            _potentialSessions.Clear();
        }

        protected override void ExportSessionConfiguration(NationalInstruments.Composition.ICompositionHost host, ITestStandIntegrationOperations testStandIntegrationOperations, IEnumerable<ITestStandSessionExportInformation> exportableSessions)
        {
            // Appends this export's potential sessions after those gathered by earlier exports.
            _potentialSessions.AddRange(testStandIntegrationOperations.CollectPotentialSessions(exportableSessions));
        }

        protected override IEnumerable<IConfigurationElement> CreateTestStandConfigurationElementList()
        {
            // PotentialSessionsCount is the list length as text when the list is built, for
            // example "3" for three sessions. The timestamp is local time in invariant-culture
            // format, taken on each build.
            var driverConfigurationElementList = new List<IConfigurationElement>
            {
                new ConfigurationElement("PluginIdentifier", new ConfigurationSingleValue("{B6E2A126-04EB-4D58-998D-5C56B28D02F3}")),
                new ConfigurationElement("PotentialSessionsCount", new ConfigurationSingleValue($@"{_potentialSessions.Count}")),
                new ConfigurationElement("PotentialSessions", new ConfigurationCollectionValue(_potentialSessions.Select(potentialSession => potentialSession.ToConfiguration()))),
                new ConfigurationElement("VersionInformation", VersionInformation.ToConfiguration()),
                new ConfigurationElement("Timestamp", new ConfigurationSingleValue(DateTime.Now.ToString(CultureInfo.InvariantCulture))),
                new ConfigurationElement("FileName", new ConfigurationSingleValue(FileName)),
                new ConfigurationElement("FileExtension", new ConfigurationSingleValue(_unifiedTaskFileExtension)),
                new ConfigurationElement("File", new ConfigurationSingleValue(UnifiedTaskFileContent)),
            };

            return driverConfigurationElementList;
        }
    }
}
