/*
 * Implements the instrument interface along with its observer, update, TestStand, debug,
 * external-session and query interfaces, using fixed answers and empty actions. Properties return
 * null, constants or enum values. Void methods do nothing. CreateInstrumentViewModel returns null,
 * ExportConfigurationFileAsync returns true, and the TestStand collectors return empty
 * collections. QueryService forwards to the shared NullInstrumentServices instance. The only
 * writable state is three auto-properties that simply store what callers assign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NationalInstruments.Composition;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.DataCapture;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.TestStandIntegration;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class NullInstrument : IInstrument,
                                         IMonitorModeChangeObserver,
                                         IAttributeUpdateStrategy,
                                         IConnectionStatusChangeObserver,
                                         ITestStandIntegrationOperationsProvider,
                                         IInstrumentDebugInformation,
                                         IExternalSessionStatusObserver,
                                         IQueryService
    {
        /// <summary>
        /// Several properties return null, so a caller that dereferences them without checking gets
        /// a NullReferenceException.
        /// </summary>
        public IInstrumentAttributeObserver AttributeObserver => null;

        /// <summary>
        /// Created once per instance and returned on every read.
        /// </summary>
        public ITestStandIntegrationOperations TestStandIntegrationOperations { get; } = new NullTestStandIntegrationOperations();

        public bool AutoStartInstrument => false;

        public bool CanStartInstrument => false;

        public bool CanStopInstrument => false;

        public IChannelCollectionObserver ChannelCollectionObserver => null;

        public IChannelQueueManager ChannelQueueManager => null;

        /// <summary>
        /// State stays Unknown while the flags below report errored, validated, updated, queried
        /// and stopped all at once. Each flag is its own constant and is not derived from State.
        /// </summary>
        public InstrumentState State => InstrumentState.Unknown;

        public Definition Definition => null;

        public IDeviceManager DeviceManager => null;

        public bool InRecoverableState => true;

        /// <summary>
        /// TaskNameProvider, DeviceListInformation and TestStandEditModeInProgress only store and
        /// return what callers set; nothing else here reads them.
        /// </summary>
        public ITaskNameProvider TaskNameProvider { get; set; }

        public DeviceListInformation DeviceListInformation { get; set; }

        public bool IsErrored => true;

        public bool IsValidated => true;

        public bool IsUpdatingOrUpdated => true;

        public bool IsQueryingOrQueried => true;

        public bool IsStopped => true;

        public IInstrumentMemento Memento => null;

        public IInstrumentNotificationCollection NotificationCollection => null;

        public IRunModeInformation RunModeInformation => null;

        public bool ShouldStartAfterMonitorModeChange => true;

        public bool ShowTargetSelector => false;

        public IInstrumentStateObserver StateObserver => null;

        public ViewType SupportedViewTypes => ViewType.InstrumentPanel;

        /// <summary>
        /// A get-only auto-property initialized to true, so it stays fixed for the life of the
        /// instance.
        /// </summary>
        public bool SupportsExchangeConfigurationInMonitorMode {get; } = true;

        public bool SupportsSavingRunState => false;

        public bool SupportsDebugMonitorMode => false;

        public bool SupportsExportConfigurationFile => false;

        public bool SupportsMultipleChannels => false;

        public bool SupportsSelfCalibrationInMax => false;

        public bool TestStandEditModeInProgress { get; set; }

        /// <summary>
        /// Returns the instance itself, so any code that locks on this object locks on the
        /// instrument.
        /// </summary>
        public object SynchronizationOperationsObject => this;

        public bool IsAnyDeviceOffline => false;

        /// <summary>
        /// The override stays Never and the status stays Exists; UpdateExternalSessionOverride does
        /// not change either value.
        /// </summary>
        public ExternalSessionOverride ExternalSessionOverride => ExternalSessionOverride.Never;

        public ExternalSessionStatus ExternalSessionStatus => ExternalSessionStatus.Exists;

        public UpdateBehavior HardwareChangeUpdateBehavior => UpdateBehavior.UpdateThenReinitialize;

        public bool EnableUsageLogger => false;

        public bool PinAwareSettingsChanged => false;

        /// <summary>
        /// The observer add and remove pairs store nothing, so an added observer is never notified.
        /// </summary>
        public void AddAttributeObserver(IInstrumentAttributeObserver attributeObserver)
        {
        }

        public void AddChannel(IChannelSpecification channelSpecification)
        {
        }

        public void AddChannel(IConfigurationLexicon lexicon, JContainer container)
        {
        }

        public void AddChannelCollectionObserver(IChannelCollectionObserver channelCollectionObserver)
        {
        }

        public void AddChannels()
        {
        }

        public void AddStateObserver(IInstrumentStateObserver stateObserver)
        {
        }

        public void AddInteractionObserver(IInstrumentInteractionObserver interactionObserver)
        {
        }

        /// <summary>
        /// Callers get no view model and must handle null.
        /// </summary>
        public IInstrumentViewModel CreateInstrumentViewModel(ICompositionHost host)
        {
            return null;
        }

        public void DisableChannels(IEnumerable<IChannel> channels)
        {
        }

        public void EnableChannels(IEnumerable<IChannel> channels)
        {
        }

        public void OnMonitorModeChanged(object sender, MonitorMode newMonitorMode)
        {
        }

        public void OnConnectionStatusChanged(object sender, ConnectionStatus newStatus)
        {
        }

        public void RemoveAttributeObserver(IInstrumentAttributeObserver attributeObserver)
        {
        }

        public void RemoveChannelCollectionObserver(IChannelCollectionObserver channelCollectionObserver)
        {
        }

        public void RemoveStateObserver(IInstrumentStateObserver stateObserver)
        {
        }

        public void RemoveInteractionObserver(IInstrumentInteractionObserver interactionObserver)
        {
        }

        public void Shutdown()
        {
        }

        public void StartInstrument()
        {
        }

        public void StopInstrument()
        {
        }

        public void StopInstrumentUnconditionally()
        {
        }

        public void StopAllOutputs()
        {
        }

        public void SaveConfiguration()
        {
        }

        /// <summary>
        /// The method has no await, so the returned task is already completed with true and no file
        /// is written.
        /// </summary>
        public async Task<bool> ExportConfigurationFileAsync(string directoryName, string filePrefix)
        {
            return true;
        }

        /// <summary>
        /// The passed list is left unchanged.
        /// </summary>
        public void CollectDataForDataCapture(IList<IDataItem> dataItems)
        {
        }

        public void UpdateAttribute(IUpdateAction updateAction, IAttribute attribute)
        {
        }

        /// <summary>
        /// The action is dropped and never invoked.
        /// </summary>
        public void ScheduleHardwareUpdateAfterDelay(Action action, object token = null)
        {
        }

        public void UpdateHardwareWithAction(IUpdateAction updateAction)
        {
        }

        public void RemoveDevices(IEnumerable<DeviceIdentificationInformation> devicesToRemove)
        {
        }

        public void RelinkDevices(IEnumerable<(DeviceIdentifier oldDevice, DeviceIdentifier newDevice)> devicePairs)
        {
        }

        public void AddDevices(IEnumerable<DeviceIdentificationInformation> devicesToAdd)
        {
        }

        public void StartSelfCalibration(ISelfCalibrationObserver selfCalibrationObserver)
        {
        }

        /// <summary>
        /// Returns empty whatever is passed; the input sequence is never enumerated.
        /// </summary>
        public IEnumerable<ITestStandSessionExportInformation> CollectTestStandSessionExportInformation(IEnumerable<ITestStandActiveSessionInformation> activeSessionInformations)
        {
            return Enumerable.Empty<ITestStandSessionExportInformation>();
        }

        public IReadOnlyCollection<IAttributeDisplayInformation> CollectAttributesForTestStandExport(IEnumerable<string> sourceNames)
        {
            // Array.Empty returns a shared empty array, so repeated calls allocate nothing.
            return Array.Empty<IAttributeDisplayInformation>();
        }

        public void OnSiteFilterSettingsChanged(object sender, int chosenSite)
        {
        }

        public void UpdateExternalSessionOverride(ExternalSessionOverride externalSessionOverride)
        {
        }

        public void OnExternalSessionStatusChanged(object sender, ExternalSessionStatus externalSessionStatus)
        {
        }

        /// <summary>
        /// The result is built from NullLogger.Instance and NullPinMapService.Instance cast to T;
        /// each side is null when that object is not a T.
        /// </summary>
        public QueryResult<T> QueryService<T>() where T : class
        {
            return NullInstrumentServices.Instance.QueryService<T>();
        }
    }
}
