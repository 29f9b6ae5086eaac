/*
 * Runs one export of a TestStand configuration file in two asynchronous stages. The constructor
 * fixes the export directory and picks either a pin-centric or a session-centric file definition.
 * ExportConfigurationFile clears that definition and schedules one work item per provider to add
 * driver configurations. When those items finish, the nested observer schedules a background write
 * of the file, with the exporter itself observing it. OnWorkComplete then runs the post-export
 * action, may launch TestStand, and runs the finalize action; cancellation and errors also run the
 * finalize action.
 */
using Newtonsoft.Json;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.FeatureToggles;
using NationalInstruments.SourceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Coordinates the export of TestStand Configuration File for the specified <see cref="IEnvoyManager"/>.
    /// </summary>
    public sealed class TestStandConfigurationFileExporter : IWorkObserver
    {
        #region Fields

        private readonly IConfigurationFileOperations _configurationFileWriter;
        private readonly ITestStandConfigurationFileDefinition _configurationFileDefinition;
        private readonly ITestStandApplicationLauncher _testStandApplicationLauncher;
        private readonly bool _launchApplicationAfterExport;
        private readonly ICompositionHost _host;
        private readonly IWorkSequencer _workSequencer;
        /// <summary>
        /// Read once at construction, so a TestStand installed or switched later is not seen by
        /// this instance.
        /// </summary>
        private readonly bool _activeVersionSupportsIntegration;

        /// <summary>
        /// Both actions are overwritten on each export call and read by the completion callbacks,
        /// so overlapping exports on one instance share the latest pair.
        /// </summary>
        private Action _postExportAction;
        private Action _finalizeExportAction;
        #endregion

        #region Constructors

        public TestStandConfigurationFileExporter(ICompositionHost host,
                                                  ITestStandApplicationLauncher testStandApplicationLauncher,
                                                  string fileName,
                                                  string exportDirectory,
                                                  string unifiedTaskFileExtension,
                                                  string unifiedTaskFileContent,
                                                  bool launchApplicationAfterExport,
                                                  Predicate<IChannel> filter)
        {
            Verifier.VerifyArgumentIsNotNull(host, nameof(host));
            Verifier.VerifyArgumentIsNotNull(testStandApplicationLauncher, nameof(testStandApplicationLauncher));
            _host = host;
            // One asynchronous sequencer serves both stages, so the file write is queued on the
            // same sequencer as the configuration work.
            _workSequencer = WorkSequencer.CreateAsynchronousWorkSequencer();
            _testStandApplicationLauncher = testStandApplicationLauncher;
            _launchApplicationAfterExport = launchApplicationAfterExport;
            _activeVersionSupportsIntegration = testStandApplicationLauncher.ActiveVersionSupportsIntegration();
            _configurationFileWriter = host.GetSharedExportedValue<IConfigurationFileOperations>();

            // A directory that does not exist falls back to the launcher's shared folder, which
            // GetExportDirectoryPath creates if needed.
            ExportDirectoryPath = LongPathDirectory.Exists(exportDirectory)
                ? exportDirectory
                : _testStandApplicationLauncher.GetExportDirectoryPath();

            var appData = _host.GetSharedExportedValue<IApplicationFeatureSet>();
            var applicationName = appData.ApplicationNameIdentifier;
            var applicationVersion = appData.ApplicationVersion;

            // Pin-centric output needs both the feature toggle and a valid active pin map.
            // Otherwise the session-centric definition is used, and only that one takes the task
            // file extension.
            if (IFConvertersFeatureToggles.IsPinCentricTestStandExportEnabled && PinMapServiceHelpers.GetActivePinMapService(host).FileIsValid)
            {
                _configurationFileDefinition = new Internal.TestStandPinCentricConfigurationFileDefinition(fileName, unifiedTaskFileContent, applicationName, applicationVersion, filter, ExportDirectoryPath);
            }
            else
            {
                _configurationFileDefinition = new Internal.TestStandSessionCentricConfigurationFileDefinition(fileName, unifiedTaskFileExtension, unifiedTaskFileContent, applicationName, applicationVersion); 
            }
        }
        #endregion

        #region Public Properties

        public string ExportDirectoryPath { get; }

        /// <summary>
        /// Example: a FileName of "Bench" and a FileExtension of ".cfg" give "Bench.cfg". This bare
        /// name, not the full path, is also what TestStand is told to open on launch.
        /// </summary>
        public string ConfigurationFileExportFileName => _configurationFileDefinition.FileName + _configurationFileDefinition.FileExtension;

        public string ConfigurationFileExportPath => LongPath.Combine(ExportDirectoryPath, ConfigurationFileExportFileName);

        #endregion

        #region Public Methods

        public bool ExportConfigurationFile(IEnumerable<ITestStandIntegrationOperationsProvider> testStandIntegrationOperationsProviders, Action postExportAction, Action finalizeExportAction)
        {
            var exportedSomething = false;
            Verifier.VerifyArgumentIsNotNull(testStandIntegrationOperationsProviders, nameof(testStandIntegrationOperationsProviders));
            // With an unsupported active version and the toggle off, only an error box is shown.
            // False is returned, the actions are not stored and no callback runs, so the finalize
            // action passed in is never invoked.
            if (!_activeVersionSupportsIntegration && !IFConvertersFeatureToggles.IsAllowExportToTestStandWithoutInstallationEnabled)
            {
                ShowTestStandErrorMessage(TestStandApplicationLauncher.GetTestStandActiveVersion(), _configurationFileDefinition.ApplicationName);
            }
            else if (testStandIntegrationOperationsProviders.Any())
            {
                // Clearing first keeps driver configurations from an earlier export out of this
                // file.
                _configurationFileDefinition.ClearDriverConfiguration();
                _postExportAction = postExportAction;
                _finalizeExportAction = finalizeExportAction;

                var writeDefinitionWorkObserver = new ConfigurationFileDefinitionWorkObserver(this);
                var workItems = new List<WorkItem>();
                // A provider whose definition yields no work item adds nothing and does not make
                // the result true.
                foreach (var integrationOperations in testStandIntegrationOperationsProviders.Select(provider => provider.TestStandIntegrationOperations))
                {
                    if (_configurationFileDefinition.TryGetWorkItemToAddDriverConfigurations(_host, integrationOperations, out var workItem))
                    {
                        workItems.Add(workItem);
                        // True only means at least one work item was scheduled; the file itself is
                        // written later.
                        exportedSomething = true;
                    }
                }
                // The nested observer watches these items; on success it queues the actual file
                // write.
                _workSequencer.ScheduleWorkItems(workItems, writeDefinitionWorkObserver);
            }
            return exportedSomething;
        }

        /// <summary>
        /// This method is called when the TestStand configuration file has been written.
        /// </summary>
        public void OnWorkComplete()
        {
            DelegateHelpers.InvokeIfNotNull(_postExportAction);

            // A launch needs the request flag, an installed TestStand and a supported active
            // version. The toggle that lets an unsupported export proceed does not bypass this
            // check.
            if (_launchApplicationAfterExport && _testStandApplicationLauncher.IsApplicationInstalled && _activeVersionSupportsIntegration)
            {
                _testStandApplicationLauncher.LaunchApplication(ConfigurationFileExportFileName);
            }

            // Finalize runs last, after the post-export action and any launch.
            DelegateHelpers.InvokeIfNotNull(_finalizeExportAction);
        }

        public void OnWorkCanceled()
        {
            // On cancellation the post-export action and the launch are skipped, but finalize
            // still runs.
            DelegateHelpers.InvokeIfNotNull(_finalizeExportAction);
        }

        /// <summary>
        /// Error handler used if any exceptions were encountered during export.
        /// </summary>
        public void OnWorkException(AggregateException exception)
        {
            // Returns true for the handled kinds. AggregateException.Handle then rethrows, in a
            // new AggregateException, every inner exception for which this returns false.
            bool ShowErrorMessageDialog(Exception nestedException)
            {
                if (nestedException is AggregateException e)
                {
                    // Unwrap nested AggregateExceptions
                    e.Handle(ShowErrorMessageDialog);
                }
                else if (nestedException is UserVisibleException uex)
                {
                    NIMessageBox.Show(uex.UserVisibleMessage, Resources.Strings.ExportToTestStandErrorDialogTitle);
                }
                else if (nestedException is IOException || nestedException is UnauthorizedAccessException || nestedException is JsonReaderException)
                {
                    // File-system, access and JSON parse failures all share one generic message
                    // instead of the exception text.
                    NIMessageBox.Show(Resources.Strings.ExportToTestStandIOError, Resources.Strings.ExportToTestStandErrorDialogTitle);
                }
                else
                {
                    return false;
                }
                return true;
            }
            // Finalize runs before any dialog and before Handle can rethrow unhandled exceptions,
            // so cleanup happens even when this method throws.
            DelegateHelpers.InvokeIfNotNull(_finalizeExportAction);
            exception.Handle(ShowErrorMessageDialog);
        }

        private static void ShowTestStandErrorMessage(Version activeTestStandVersion, string applicationName)
        {
            new NIMessageBox(
                new MessageBoxShowOptions
                {
                    Button = NIMessageBoxButton.OK,
                    MessageBoxText = string.Format(Resources.Strings.TestStandActiveVersionErrorFormat, activeTestStandVersion, applicationName)
                }).Show();
        }

        private WorkItem CreateWriteConfigurationFileWorkItem()
        {
            // Writes the definition filled by the first stage to ConfigurationFileExportPath on a
            // background thread.
            return WorkItem.CreateBackgroundWorkItem(() => _configurationFileWriter.WriteFile(_configurationFileDefinition, ConfigurationFileExportPath));
        }
        #endregion
        /// <summary>
        /// Observes the first stage only. Success chains into the write stage, while cancellation
        /// and errors go straight to the exporter's handlers, so the file is not written.
        /// </summary>
        private sealed class ConfigurationFileDefinitionWorkObserver : IWorkObserver
        {
            private readonly TestStandConfigurationFileExporter _configurationFileExporter;

            public ConfigurationFileDefinitionWorkObserver(TestStandConfigurationFileExporter configurationFileExporter)
            {
                Verifier.VerifyArgumentIsNotNull(configurationFileExporter, nameof(configurationFileExporter));
                _configurationFileExporter = configurationFileExporter;
            }

            public void OnWorkComplete()
            {
                // The exporter itself observes the write, so its OnWorkComplete runs only after
                // the file is written.
                _configurationFileExporter._workSequencer.ScheduleWorkItems(new[] { _configurationFileExporter.CreateWriteConfigurationFileWorkItem() }, _configurationFileExporter);
            }

            public void OnWorkCanceled()
            {
                _configurationFileExporter.OnWorkCanceled();
            }

            public void OnWorkException(AggregateException exception)
            {
                _configurationFileExporter.OnWorkException(exception);
            }
        }
    }
}
