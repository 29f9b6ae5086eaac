/*
 * Fills the pin-centric export dialog. It chooses a starting export directory and remembers the
 * user's choice per project. It turns each provider's session information into list items grouped
 * by driver name. InitializeData reads the directory from the project's recent-path cache; without
 * a cached path it uses Documents for an unsaved project, or else the project's folder.
 * UpdatePreferencesFromData stores the directory back as a project-relative path.
 * CreateExportItemViewModels merges the pins each session would export into one line per driver,
 * with exportable drivers listed apart from failed ones and their errors.
 */
using NationalInstruments.Core;
using NationalInstruments.Core.IO;
using NationalInstruments.DataValues;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// A view model that represent the export test stand dialog in a pin-centric export configuration.
    /// </summary>
    public class PinCentricExportTestStandConfigurationViewModel : ExportTestStandConfigurationViewModel
    {
        #region Fields

        // This is so that provider can read the user setting value and testers can set a new value.
        internal const string ExportPathUserSettingKey = "PinCentricExportTestStandPath";

        private readonly Project _project;
        private readonly IPinMapService _service;
        private readonly Predicate<IChannel> _filter;

        #endregion

        #region Constructors

        public PinCentricExportTestStandConfigurationViewModel(string documentName, PlatformImage applicationIcon, Project project, IPinMapService pinMapService, Predicate<IChannel> filter)
            : base(documentName, applicationIcon)
        {
            _project = project;
            _service = pinMapService;
            _filter = filter;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// The user may change the export directory here, unlike in the session-centric dialog.
        /// </summary>
        public override bool CanModifyExportDirectory => true;
        #endregion

        #region Public Methods

        public override void InitializeData(IEnumerable<ITestStandIntegrationOperationsProvider> operationsProviders)
        {
            // Trying to read user setting
            RecentPathCache.TryRemoveNonExistentPath(_project, ExportPathUserSettingKey);
            string pathKey;
            // After the cache check above, a hit is the project-relative path that
            // UpdatePreferencesFromData stored, so it is converted back to an absolute path.
            if (RecentPathCache.TryGetRecentPath(_project, ExportPathUserSettingKey, out pathKey))
            {
                pathKey = _project.StorageManager.GetAbsolutePath(pathKey);
            }
            else
            {
                // A saved project falls back to the directory of its storage path, which needs the
                // project to be an EnvoyManager or the cast throws.
                pathKey = _project.IsNewAndUnsaved ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) : LongPath.GetDirectoryName(((EnvoyManager)_project).StoragePath);
            }

            ExportDirectory = NIPath.FromCurrentPlatformPath(pathKey);
            base.InitializeData(operationsProviders);
        }

        protected override void UpdatePreferencesFromData()
        {
            base.UpdatePreferencesFromData();
            // A trailing separator is added before the path is made relative, so the cached value
            // names a directory.
            var pathKey = _project.StorageManager.CreateRelativeStoragePath(ExportDirectoryString + LongPath.DirectorySeparatorChar);
            // Caching user setting
            RecentPathCache.CacheRecentPath(_project, ExportPathUserSettingKey, pathKey);
        }

        #endregion

        #region Protected Methods
        protected override IEnumerable<ExportItemViewModel> CreateExportItemViewModels(ITestStandIntegrationOperationsProvider provider)
        {
            // Despite the names, all three maps are keyed by driver name, and each holds a sorted
            // set of distinct strings. The third map holds the error messages of failed drivers.
            var exportableChannelToPins = new Dictionary<string, SortedSet<string>>();
            var failedExportChannelToPins = new Dictionary<string, SortedSet<string>>();
            var excludedDriverToErrorDictionary = new Dictionary<string, SortedSet<string>>();

            foreach (var info in provider.TestStandIntegrationOperations.CollectTestStandSessionExportInformation())
            {
                var parameters = new TestStandPinCentricExportParameters(EnumerableHelper.ToEnumerable(info), _service, _filter, ExportDirectoryString);
                var channelToPins = provider.TestStandIntegrationOperations.GetPinsToExportByChannelSource(parameters);
                // Channel-source keys are dropped, so all of a session's pins merge under its
                // driver. A session with no channel sources adds nothing, not even its error
                // message.
                foreach (var pins in channelToPins.Values)
                {
                    if (info.CanExport)
                    {
                        AddToDictionary(exportableChannelToPins, info.DriverName, pins);
                    }
                    else
                    {
                        AddToDictionary(failedExportChannelToPins, info.DriverName, pins);
                        // This runs once per channel source, but the sorted set keeps each message
                        // only once.
                        AddExportErrorToDictionary(excludedDriverToErrorDictionary, info);
                    }
                }
            }

            // Example: driver X with pins {B, A} from one source and {A, C} from another yields
            // the single item "X: A, B, C".
            var exportableItemViewModels = from kvp in exportableChannelToPins
                                           select new ExportItemViewModel(kvp.Key + ": " + string.Join(", ", kvp.Value));

            // Every key in the failed map also has an entry in the error map, because both are
            // filled together, so this lookup cannot miss.
            var failedItemViewModels = from kvp in failedExportChannelToPins
                                       select new ExportItemViewModel(true, kvp.Key + ": " + string.Join(", ", kvp.Value), string.Join(", ", excludedDriverToErrorDictionary[kvp.Key]));

            // Exportable items come first, then failed ones. Both queries are lazy and only run
            // when the result is enumerated.
            return exportableItemViewModels.Concat(failedItemViewModels);
        }

        private static void AddExportErrorToDictionary(IDictionary<string, SortedSet<string>> dictionary, ITestStandSessionExportInformation exportInformation)
        {
            dictionary.GetOrAdd(exportInformation.DriverName).Add(exportInformation.ExportErrorMessage);
        }

        private static void AddToDictionary(IDictionary<string, SortedSet<string>> dictionary, string key, IEnumerable<string> values)
        {
            // Repeated pins from several sessions or sources are stored only once, because the
            // target is a set.
            dictionary.GetOrAdd(key).AddRange(values);
        }



        #endregion
    }
}
