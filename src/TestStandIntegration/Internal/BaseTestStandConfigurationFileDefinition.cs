/*
 * Defines the common shape of a TestStand configuration file. It keeps the file name and the
 * unified task content, and leaves the version data, file extension, element list and per-session
 * export to subclasses. TryGetWorkItemToAddDriverConfigurations wraps the export in a background
 * work item. When that item runs, it collects session export information, keeps only the
 * exportable sessions and passes them to ExportSessionConfiguration, where subclasses build up
 * state. TestStandConfigurationElementList turns that state into elements, so the work item must
 * run first for exported sessions to appear.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration.Internal
{
    internal abstract class BaseTestStandConfigurationFileDefinition : ITestStandConfigurationFileDefinition
    {
        protected BaseTestStandConfigurationFileDefinition(string fileName, string unifiedTaskFileContent)
        {
            Verifier.VerifyArgumentIsNotNull(fileName, nameof(fileName));
            Verifier.VerifyArgumentIsNotNull(unifiedTaskFileContent, nameof(unifiedTaskFileContent));

            FileName = fileName;
            UnifiedTaskFileContent = unifiedTaskFileContent;
        }

        protected abstract TestStandVersionInformation VersionInformation { get; }
        public abstract void ClearDriverConfiguration();
        public abstract string FileExtension { get; }
        public string ApplicationName => VersionInformation.ApplicationName;
        public string FileName { get; }
        protected string UnifiedTaskFileContent { get; }
        /// <summary>
        /// Calls the factory on every read, so each read reflects whatever has been exported up to
        /// that moment.
        /// </summary>
        public IEnumerable<IConfigurationElement> TestStandConfigurationElementList => CreateTestStandConfigurationElementList();
        protected abstract IEnumerable<IConfigurationElement> CreateTestStandConfigurationElementList();
        public bool TryGetWorkItemToAddDriverConfigurations(NationalInstruments.Composition.ICompositionHost host, ITestStandIntegrationOperations testStandIntegrationOperations, out WorkItem workItem)
        {
            Verifier.VerifyArgumentIsNotNull(testStandIntegrationOperations, nameof(testStandIntegrationOperations));

            // Even when integration is unsupported, the out parameter gets a work item, one that
            // does nothing; returning false tells the caller not to rely on it.
            if (!testStandIntegrationOperations.IsIntegrationSupported)
            {
                workItem = WorkItem.CreateBackgroundWorkItem(() => { });
                return false;
            }

            void threadCallback()
            {
                var exportableSessions = testStandIntegrationOperations.CollectTestStandSessionExportInformation().Where(session => session.CanExport);
                // No subclass export happens when none of the collected sessions can be exported.
                if (exportableSessions.Any())
                {
                    ExportSessionConfiguration(host, testStandIntegrationOperations, exportableSessions);
                }
            }

            workItem = WorkItem.CreateBackgroundWorkItem(threadCallback);
            return true;
        }

        protected abstract void ExportSessionConfiguration(NationalInstruments.Composition.ICompositionHost host, ITestStandIntegrationOperations testStandIntegrationOperations, IEnumerable<ITestStandSessionExportInformation> exportableSessions);
    }
}
