using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.DataValues;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// This class is the view model for the Export Test Stand configuration dialog. It can be used with an instance of the
    /// base class ExportTestStandConfigurationView to provide any driver specific features in the dialog.
    /// </summary>
    public abstract class ExportTestStandConfigurationViewModel : BaseViewModel, IInstrumentStateObserver
    {
        /// <summary>
        /// When overridden in a derived class, is to be true when the driver should allow the user to type an
        /// arbitrary path into the export directory.
        /// </summary>
        public abstract bool CanModifyExportDirectory { get; }

        /// <summary>
        /// Creates collection of session events for the sessions being exported.
        /// </summary>
        protected abstract IEnumerable<ExportItemViewModel> CreateExportItemViewModels(ITestStandIntegrationOperationsProvider provider);

        #region Protected Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="T:NationalInstruments.InstrumentFramework.TestStandIntegration.ExportTestStandConfigurationViewModel"/> class.
        /// </summary>
        /// <param name="documentName">Name of the driver to be exported in the dialog.</param>
        /// <param name="applicationIcon">Icon to show in the dialog.</param>
        protected ExportTestStandConfigurationViewModel(string documentName, PlatformImage applicationIcon)
        {
            DocumentName = documentName;
            ApplicationIcon = applicationIcon;
            // Export only saves the preferences; the caller reads the dialog result and carries
            // out the actual export.
            ExportCommand = new RelayCommand(param =>  UpdatePreferencesFromData());
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets sessions export information (sessions for which events will be exported).
        /// </summary>
        public IEnumerable<ExportItemViewModel> SessionsToExport => _sessionExportInformation.Where(s => !s.Excluded);
        /// <summary>
        /// Gets excluded sessions export information (sessions for which events won't be exported because not used in sequence).
        /// </summary>
        public IEnumerable<ExportItemViewModel> ExcludedSessions => _sessionExportInformation.Where(s => s.Excluded);
        /// <summary>
        /// Gets text description stating how many sessions are excluded from export because they are not used in sequence.
        /// </summary>
        public string ExclusionText => string.Format(Strings.TestStandExportExclusionsFormat, ExcludedSessions.Count());
        /// <summary>
        /// Indicates whether any sessions are excluded from export.
        /// </summary>
        public bool ExclusionsExist => ExcludedSessions.Any();

        /// <summary>
        /// The name of the configuration file being exported.
        /// </summary>
        /// <value>The configuration name.</value>
        public string ConfigurationName
        {
            get
            {
                return _configurationName;
            }
            set
            {
                this.SetBoundProperty(ref _configurationName, value);
            }
        }

        /// <summary>
        /// The directory where the configuration file is to be exported.
        /// </summary>
        /// <value>The export directory.</value>
        public NIPath ExportDirectory
        {
            get
            {
                return _exportDirectory;
            }
            set
            {
                this.SetBoundProperty(ref _exportDirectory, value);
            }
        }

        /// <summary>
        /// Indicates whether TestStand should be launched after exporting the configuration.
        /// </summary>
        /// <value>The launch TestStand after export option.</value>
        public bool LaunchTestStandAfterExport
        {
            get
            {
                return _launchTestStandAfterExport;
            }

            set
            {
                this.SetBoundProperty(ref _launchTestStandAfterExport, value);
            }
        }

        /// <summary>
        /// Indicates whether TestStand is installed on the system
        /// </summary>
        public bool IsTestStandInstalled => TestStandApplicationLauncher.IsTestStandInstalled();

        /// <summary>
        /// The <see cref="T:System.Windows.Input.ICommand"/> to be called when the export button is pressed.
        /// </summary>
        /// <value>The command to be executed.</value>
        public ICommand ExportCommand { get; }

        /// <summary>
        /// The <see cref="T:System.Windows.Media.ImageSource"/> of the application's icon.
        /// </summary>
        /// <value>The image source.</value>
        public ImageSource ApplicationIcon { get; }

        /// <summary>
        /// The directory where the configuration file is to be exported represented as a string.
        /// </summary>
        public string ExportDirectoryString => ExportDirectory.ToCurrentPlatformPath();

        /// <summary>
        /// The directory line is only shown when the pin-centric export toggle is on.
        /// </summary>
        public Visibility ExportDirectoryVisibility => IFConvertersFeatureToggles.IsPinCentricTestStandExportEnabled
            ? Visibility.Visible
            : Visibility.Collapsed;

        /// <summary>
        /// The taller list height when the toggle is on matches the extra directory row in the
        /// dialog.
        /// </summary>
        public double ScrollViewerHeight => IFConvertersFeatureToggles.IsPinCentricTestStandExportEnabled
            ? 270
            : 240;

        /// <summary>
        /// Indicates that the dialog has finished being run so we can clean up instrument state observers.
        /// </summary>
        public void StopInstrumentStateObservation()
        {
            // Only the providers that are instruments were registered as observers, so only those
            // are removed; call this after the dialog closes.
            foreach (var target in _testStandIntegrationOperationsProviders.OfType<IInstrument>())
            {
                target.RemoveStateObserver(this);
            }
        }

        /// <summary>
        /// Indicates that the dialog is about to run so we can prepare the instrument state observers.
        /// </summary>
        public void StartInstrumentStateObservervation()
        {
            // Call this before showing the dialog so that an instrument start refreshes the
            // session list.
            foreach (var target in _testStandIntegrationOperationsProviders.OfType<IInstrument>())
            {
                target.AddStateObserver(this);
            }
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Name of the document.
        /// </summary>
        protected string DocumentName { get; }
        #endregion

        #region Protected Methods

        /// <summary>
        /// This method will be called when the dialog is shown.  It must populate the preferences and initialize
        /// any driver specific session information.
        /// </summary>
        public virtual void InitializeData(IEnumerable<ITestStandIntegrationOperationsProvider> operationsProviders)
        {
            // The providers are appended, not replaced, so calling this more than once adds the
            // same providers again and duplicates their items.
            _testStandIntegrationOperationsProviders.AddRange(operationsProviders);

            // The name is taken from the format in the stored preferences and the current time,
            // assigned to the field without raising a change notification, since it is set before
            // binding.
            _configurationName = FileUtilities.ConvertFilenameWithKeywords(
                ExportTestStandConfigurationPreferences.DefaultConfigurationNameFormat,
                DateTime.Now,
                DocumentName);

            _launchTestStandAfterExport = ExportTestStandConfigurationPreferences.IsLaunchTestStandAfterExportSelected;

            // This must follow AddRange, because the item list is built from the registered
            // providers.
            UpdateSessionListProperties();
        }

        /// <summary>
        /// Updates the preferences from the data and commits them.  Subclasses that have custom preferences to save
        /// should override and call base at the beginning.
        /// </summary>
        protected virtual void UpdatePreferencesFromData()
        {
            ExportTestStandConfigurationPreferences prefs = new ExportTestStandConfigurationPreferences();
            // Only the launch option is committed; the configuration name typed in the dialog does
            // not change the stored name format.
            prefs.LaunchTestStandAfterExport.CurrentValue = _launchTestStandAfterExport;
            prefs.CommitChanges();
        }

        /// <summary>
        /// Cleans up all sessions in _sessionExportInformation and adds in new ones from the providers.
        /// </summary>
        private void UpdateSessionListProperties()
        {
            _sessionExportInformation.Clear();
            _sessionExportInformation.AddRange(CollectTestStandSessionExportInformationFromProviders(_testStandIntegrationOperationsProviders));
            // Every derived property is recomputed from the list, so each one must be notified
            // after the list is rebuilt.
            NotifyPropertyChanged(nameof(SessionsToExport));
            NotifyPropertyChanged(nameof(ExcludedSessions));
            NotifyPropertyChanged(nameof(ExclusionsExist));
            NotifyPropertyChanged(nameof(ExclusionText));
        }

        private IEnumerable<ExportItemViewModel> CollectTestStandSessionExportInformationFromProviders(IEnumerable<ITestStandIntegrationOperationsProvider> providers)
        {
            var results = new List<ExportItemViewModel>();
            foreach (var provider in providers)
            {
                results.AddRange(CreateExportItemViewModels(provider));
            }
            return results;
        }
        #endregion

        #region IInstrumentStateObserver Interface Members

        /// <summary>
        /// A started instrument may change whether export is allowed, so the items and their error
        /// messages are rebuilt.
        /// </summary>
        void IInstrumentStateObserver.OnStart(IInstrument instrument)
        {
            UpdateSessionListProperties();
        }
        void IInstrumentStateObserver.OnChangeMonitorMode(IInstrument instrument, MonitorMode newMonitorMode)
        {
        }

        void IInstrumentStateObserver.OnStateTransitionStarted(IInstrument instrument, InstrumentState state)
        {
        }

        void IInstrumentStateObserver.OnStateTransitionComplete(IInstrument instrument, InstrumentState state)
        {
        }

        void IInstrumentStateObserver.OnInitialize(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnClose(IInstrument instrument)
        {
        }
        void IInstrumentStateObserver.OnStop(IInstrument instrument, bool goalStateIsStarted, bool previousStateIsStarted)
        {
        }

        void IInstrumentStateObserver.OnQueryConfiguration(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnUpdateConfiguration(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnError(IInstrument instrument)
        {
        }

        void IInstrumentStateObserver.OnShutdown(IInstrument instrument)
        {
        }
        #endregion

        #region Private Fields

        private readonly IList<ITestStandIntegrationOperationsProvider> _testStandIntegrationOperationsProviders = new List<ITestStandIntegrationOperationsProvider>();
        private readonly IList<ExportItemViewModel> _sessionExportInformation = new List<ExportItemViewModel>();
        private string _configurationName;
        private NIPath _exportDirectory;
        private bool _launchTestStandAfterExport;
        #endregion
    }
}
