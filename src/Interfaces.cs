using NationalInstruments;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.DataManagement;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Controls.Menu;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Plugins;
using NationalInstruments.PlatformFramework;
using NationalInstruments.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SystemManagement;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Concurrent;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Records how the framework is used, for the customer experience improvement program.
    /// </summary>
    public interface ICeipLogger
    {
        /// <summary>
        /// Gets the type of the instrument the entries are recorded for.
        /// </summary>
        string InstrumentType { get; }

        /// <summary>
        /// Logs an API configuration event.
        /// </summary>
        void LogAPIConfigurationEvent(string info);

        /// <summary>
        /// Logs the length of the latest recording.
        /// </summary>
        void LogRecordingLength(string length);

        /// <summary>
        /// Logs a new value of a measurement type enum.
        /// </summary>
        void LogMeasurementType<TEnumType>(TEnumType value)
            where TEnumType : struct, IComparable, IFormattable, IConvertible;

        /// <summary>
        /// Logs that a channel was created.
        /// </summary>
        void LogChannelCreated(int newChannelCount);

        /// <summary>
        /// Logs that a channel was deleted.
        /// </summary>
        void LogChannelDeleted(int newChannelCount);

        /// <summary>
        /// Logs that a task was saved.
        /// </summary>
        void LogTaskSaved();

        /// <summary>
        /// Logs an undo.
        /// </summary>
        void LogSFPUndoEvent(string taskType);

        /// <summary>
        /// Logs a redo.
        /// </summary>
        void LogSFPRedoEvent(string taskType);

        /// <summary>
        /// Logs the trigger type used.
        /// </summary>
        void LogTriggerUsed(string triggerType);

        /// <summary>
        /// Logs whether the table or the SCT was used.
        /// </summary>
        void LogTableVsSCTUsed(string value);

        /// <summary>
        /// Logs that a merge script was loaded to be dropped.
        /// </summary>
        void LogMergeScriptDropped(string mergeScriptName);

        /// <summary>
        /// Logs an error code.
        /// </summary>
        void LogError(int code);

        /// <summary>
        /// Logs a warning code.
        /// </summary>
        void LogWarning(int code);

        /// <summary>
        /// Logs a warning identifier.
        /// </summary>
        void LogWarning(Guid code);

        /// <summary>
        /// Logs a monitor mode change of an instrument.
        /// </summary>
        void LogMonitorModeChanged(MonitorMode monitorMode, DebugStatus debugStatus, string instrumentName, IEnumerable<ulong> productIdentifiers);
    }

    /// <summary>
    /// What a chart tells its axes about the data it shows.
    /// </summary>
    public interface IChartInformation
    {
        /// <summary>
        /// Whether the chart was cleared since its last data.
        /// </summary>
        bool ChartCleared { get; }

        /// <summary>
        /// The timestamp of the chart's most recent data.
        /// </summary>
        double MostRecentTimestamp { get; }

        /// <summary>
        /// Whether the chart holds data for the whole chart length.
        /// </summary>
        bool IsChartFilledForChartLength(double chartLength);
    }

    /// <summary>
    /// An attribute that keeps the value asked for and holds a value coerced into its current range or supported
    /// values beside it.
    /// </summary>
    public interface ICoercibleAttribute<TValueType>
    {
        /// <summary>
        /// The value the desired value was coerced to.
        /// </summary>
        TValueType CoercedValue { get; }

        /// <summary>
        /// Coerces the desired value again, after the value, range or supported values changed.
        /// </summary>
        void UpdateCoercedValue();
    }

    /// <summary>
    /// Collects data items from instruments and hands them to the data capture work providers.
    /// </summary>
    public interface IDataCapture
    {
        /// <summary>
        /// Gets the data items collected for the instrument, or an empty list.
        /// </summary>
        IList<IDataItem> GetDataItemsForInstrument(IInstrument instrument);

        /// <summary>
        /// Collects the data items of the instruments and writes them through the work providers.
        /// </summary>
        Task CaptureDataAsync(IEnumerable<IInstrument> hostedInstruments);
    }

    public interface IEnumViewModelAttribute : IViewModelAttribute
    {
        String CurrentValueAsString { get; set; }
        Boolean AcceptsUserInput { get; }
        IEnumerable<IEnumValueInformation> SupportedValuesAndInformation { get; }
        String State { get; }
        EnumControlType ControlType { get; }
    }

    public interface IEnumViewModelAttributeFactory
    {
        IEnumViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);
        IEnumViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name, EnumControlType controlType);
        IEnumViewModelAttribute CreateReadOnlyEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);
    }

    /// <summary>
    /// Maps the values of an attribute to the choices of an enum view-model attribute and back.
    /// </summary>
    public interface IEnumViewModelAttributeStrategy : IUpdateActionFactory
    {
        String CurrentValueAsString { get; }
        AttributeStateNotification State { get; }
        IEnumerable<IEnumValueInformation> SupportedValuesAndInformation { get; }
    }

    /// <summary>
    /// The text shown to the user for an error.
    /// </summary>
    public interface IErrorInformation
    {
        String Title { get; }
        String ShortDescription { get; }
        String LongDescription { get; }
        Int32 Code { get; }
    }

    /// <summary>
    /// Describes the exceptions it recognizes; exported with [ExportGenericErrorInformationProvider] or
    /// [ExportDriverSpecificErrorInformationProvider].
    /// </summary>
    public interface IErrorInformationProvider
    {
        NotificationIdentifier NotificationIdentifier { get; }
        Boolean CanProvideErrorInformation(Exception error);
        String GetShortDescription(Exception error);
        String GetLongDescription(Exception error);
        Int32 GetErrorCode(Exception error);
    }

    /// <summary>
    /// The MEF metadata of an error information provider. A provider exported without a driver name is generic.
    /// </summary>
    [System.ComponentModel.Composition.MetadataViewImplementation(typeof(ErrorInformationProviderMetaData))]
    public interface IErrorInformationProviderMetaData
    {
        [DefaultValue("")]
        String DriverName { get; }
        [DefaultValue(ExportGenericErrorInformationProviderAttribute.DefaultPriority)]
        Double Priority { get; }
    }

    /// <summary>
    /// Picks the notification identifier and the translation of the exceptions it can translate.
    /// </summary>
    public interface IExceptionTranslator
    {
        TranslateErrorDelegate ErrorDelegate { get; }
        Boolean CanTranslate(Exception error);
        NotificationIdentifier NotificationIdentifier(Exception error);
    }

    /// <summary>
    /// A channel that shows the spectrum of its source, on which markers search for peaks.
    /// </summary>
    public interface IFFTChannel : IChannel
    {
        /// <summary>
        /// The spectrum, from the start frequency in steps of the frequency increment.
        /// </summary>
        IDoubleSpectrumAttribute Waveform { get; }

        /// <summary>
        /// Searches the spectrum for a peak from the marker's frequency and level.
        /// </summary>
        SpectrumPoint GetPeak(Double threshold, Double excursion, Double currentMarkerFrequency, Double currentMarkerLevel, PeakSearch peakSearch);

        /// <summary>
        /// Gets the nth highest peak between start and stop, zero giving the highest.
        /// </summary>
        SpectrumPoint GetNthHighestPeak(Double threshold, Double excursion, Double start, Double stop, UInt32 n);
    }

    public interface IFilePathAttribute : IStringAttribute
    {
        Boolean IsPathValid { get; }
        Boolean IsContentValid { get; }
        String FileName { get; }
    }

    /// <summary>
    /// Hears that a view model is finalized, before it goes.
    /// </summary>
    public interface IFinalizeViewModelObserver
    {
        /// <summary>
        /// Called when the view model is finalized.
        /// </summary>
        void FinalizeViewModel();
    }

    /// <summary>
    /// The settings of a graph of spectra: the units of its levels and its frequency span.
    /// </summary>
    public interface IFrequencyDomainGraphSettings
    {
        /// <summary>
        /// The units the spectra's levels are shown in.
        /// </summary>
        IEnumAttribute<Units> FFTUnits { get; }

        /// <summary>
        /// The lowest frequency shown.
        /// </summary>
        IDoubleAttribute Start { get; }

        /// <summary>
        /// The highest frequency shown.
        /// </summary>
        IDoubleAttribute Stop { get; }
    }

    /// <summary>
    /// The display settings of a graph.
    /// </summary>
    public interface IGraphDisplaySettings
    {
    }

    /// <summary>
    /// Observes the graph plot binder of a channel view model.
    /// </summary>
    public interface IGraphPlotBinderObserver
    {
        /// <summary>
        /// Called when the channel view model's plot is bound to a new binder, or with null when it is unbound.
        /// </summary>
        /// <param name="binder">The new binder, or null.</param>
        void OnBinderChanged(GraphPlotBinder binder);
    }

    /// <summary>
    /// A view-model attribute that groups others; Children holds them in display order.
    /// </summary>
    public interface IGroupViewModelAttribute : IViewModelAttribute
    {
        IEnumerable<IViewModelAttribute> Children { get; set; }
    }

    /// <summary>
    /// A channel on a device's source, which a pin of the pin map can be connected to.
    /// </summary>
    public interface IHardwareChannel : IChannel, ITestStandAttributeDisplayInformationSource
    {
        /// <summary>
        /// Whether the pin map connection is to this channel's instrument and source.
        /// </summary>
        bool MatchesPinMapConnection(IConnection connection);
    }

    /// <summary>
    /// Where the help of an item is found.
    /// </summary>
    public interface IHelpSource
    {
        String Domain { get; }
        String Identifier { get; }
        ISystemModelContent SystemModelContent { get; }
        void UpdateIdentifier(String identifier);
        IHelpSource Clone();
    }

    /// <summary>
    /// An instrument: the memento of its settings, its devices and channels, and the state machine that
    /// applies the settings to the hardware and runs it. The host and the view models work through it.
    /// </summary>
    public interface IInstrument : NationalInstruments.Core.IQueryService, IAttributeUpdateStrategy, Debug.IMonitorModeChangeObserver, IConnectionStatusChangeObserver
    {
        /// <summary>
        /// The settings of the instrument and its channels.
        /// </summary>
        IInstrumentMemento Memento { get; }

        /// <summary>
        /// The devices the instrument can use.
        /// </summary>
        IDeviceManager DeviceManager { get; }

        /// <summary>
        /// The devices the instrument was configured with, as saved.
        /// </summary>
        DeviceListInformation DeviceListInformation { get; }

        /// <summary>
        /// The notifications the instrument shows.
        /// </summary>
        IInstrumentNotificationCollection NotificationCollection { get; }

        /// <summary>
        /// The queue of channels waiting to be placed in the driver sessions.
        /// </summary>
        IChannelQueueManager ChannelQueueManager { get; }

        /// <summary>
        /// The host's definition that the instrument belongs to.
        /// </summary>
        Definition Definition { get; }

        /// <summary>
        /// The views the instrument can be shown in.
        /// </summary>
        NationalInstruments.Composition.ViewType SupportedViewTypes { get; }

        /// <summary>
        /// Whether the instrument can be started now.
        /// </summary>
        bool CanStartInstrument { get; }

        /// <summary>
        /// Whether the instrument can be stopped now.
        /// </summary>
        bool CanStopInstrument { get; }

        /// <summary>
        /// Whether the instrument is stopped.
        /// </summary>
        bool IsStopped { get; }

        /// <summary>
        /// Whether the instrument can go on after its last error.
        /// </summary>
        bool InRecoverableState { get; }

        /// <summary>
        /// Whether any of the instrument's devices is missing or in demo mode.
        /// </summary>
        bool IsAnyDeviceOffline { get; }

        /// <summary>
        /// Whether the instrument starts again after its monitor mode changes.
        /// </summary>
        bool ShouldStartAfterMonitorModeChange { get; }

        /// <summary>
        /// Whether the host shows the target selector for the instrument.
        /// </summary>
        bool ShowTargetSelector { get; }

        /// <summary>
        /// Whether the instrument supports monitoring a program being debugged.
        /// </summary>
        bool SupportsDebugMonitorMode { get; }

        /// <summary>
        /// Whether the configuration is exchanged with the driver in monitor mode.
        /// </summary>
        bool SupportsExchangeConfigurationInMonitorMode { get; }

        /// <summary>
        /// Whether the run state is saved with the configuration.
        /// </summary>
        bool SupportsSavingRunState { get; }

        /// <summary>
        /// Whether the instrument's devices can be self-calibrated from the host.
        /// </summary>
        bool SupportsSelfCalibrationInMax { get; }

        /// <summary>
        /// Whether the instrument is being edited for a TestStand step.
        /// </summary>
        bool TestStandEditModeInProgress { get; set; }

        /// <summary>
        /// What the instrument does about sessions that another program opened.
        /// </summary>
        ExternalSessionOverride ExternalSessionOverride { get; }

        /// <summary>
        /// What the instrument found out about sessions that another program opened.
        /// </summary>
        ExternalSessionStatus ExternalSessionStatus { get; }

        /// <summary>
        /// Adds an observer of attribute changes.
        /// </summary>
        void AddAttributeObserver(IInstrumentAttributeObserver attributeObserver);

        /// <summary>
        /// Removes an observer of attribute changes.
        /// </summary>
        void RemoveAttributeObserver(IInstrumentAttributeObserver attributeObserver);

        /// <summary>
        /// Adds an observer of the channel collection.
        /// </summary>
        void AddChannelCollectionObserver(IChannelCollectionObserver channelCollectionObserver);

        /// <summary>
        /// Removes an observer of the channel collection.
        /// </summary>
        void RemoveChannelCollectionObserver(IChannelCollectionObserver channelCollectionObserver);

        /// <summary>
        /// Adds an observer of the instrument's state.
        /// </summary>
        void AddStateObserver(IInstrumentStateObserver stateObserver);

        /// <summary>
        /// Removes an observer of the instrument's state.
        /// </summary>
        void RemoveStateObserver(IInstrumentStateObserver stateObserver);

        /// <summary>
        /// Starts the instrument.
        /// </summary>
        void StartInstrument();

        /// <summary>
        /// Stops the instrument if it may be stopped.
        /// </summary>
        void StopInstrument();

        /// <summary>
        /// Stops the instrument whatever its state.
        /// </summary>
        void StopInstrumentUnconditionally();

        /// <summary>
        /// Starts a self-calibration of the instrument's devices and reports to the observer.
        /// </summary>
        void StartSelfCalibration(ISelfCalibrationObserver selfCalibrationObserver);

        /// <summary>
        /// Applies the update action to the hardware with the action's update behavior.
        /// </summary>
        void UpdateHardwareWithAction(IUpdateAction updateAction);

        /// <summary>
        /// Adds the instrument's current data to the data items of a data capture.
        /// </summary>
        void CollectDataForDataCapture(IList<IDataItem> dataItems);

        /// <summary>
        /// Removes the devices from the instrument.
        /// </summary>
        void RemoveDevices(IEnumerable<DeviceIdentificationInformation> devicesToRemove);

        /// <summary>
        /// Moves the instrument from each old device to its new device.
        /// </summary>
        void RelinkDevices(IEnumerable<(DeviceIdentifier oldDevice, DeviceIdentifier newDevice)> devicePairs);

        /// <summary>
        /// Tells the instrument that the site chosen in the site filter changed.
        /// </summary>
        void OnSiteFilterSettingsChanged(object sender, int chosenSite);
    }

    /// <summary>
    /// Hears about changes of an instrument's attributes.
    /// </summary>
    public interface IInstrumentAttributeObserver
    {
        /// <summary>
        /// Called with the attributes of the instrument that changed.
        /// </summary>
        void OnChangeAttributes(IInstrument instrument, IReadOnlyCollection<IAttribute> attributes);
    }

    /// <summary>
    /// Decides how an instrument reports and recovers from the errors of its work.
    /// </summary>
    public interface IInstrumentErrorStrategy
    {
        /// <summary>
        /// Reports or handles the error; returns false when the instrument is to go to its errored state.
        /// </summary>
        Boolean HandleInstrumentWithError(IInstrument instrument, AggregateException error);
        Boolean UpdateInstrumentErrorHandler(IInstrument instrument);
        void PreviewUpdateInstrumentWithAction(UpdateBehavior updateBehaviorFlags);
    }

    /// <summary>
    /// A plug-in's factory of instruments, exported with <see cref="ExportInstrumentFactoryAttribute"/>.
    /// </summary>
    public interface IInstrumentFactory
    {
        /// <summary>
        /// Creates the instrument; null if it cannot be created.
        /// </summary>
        IInstrument CreateInstrument(InstrumentConstructorParameters parameters);
    }

    /// <summary>
    /// The metadata of an instrument factory, given by <see cref="ExportInstrumentFactoryAttribute"/>.
    /// </summary>
    public interface IInstrumentFactoryInformation
    {
        /// <summary>The name of the instrument.</summary>
        string InstrumentName { get; }

        /// <summary>Whether the instrument supports the unified layout.</summary>
        bool SupportsUnifiedLayout { get; }

        /// <summary>The panel presentations the instrument supports.</summary>
        PanelPresentation SupportedPanelPresentations { get; }

        /// <summary>The expansion the instrument supports.</summary>
        ExpansionSupportType ExpansionSupport { get; }
    }

    /// <summary>
    /// What an error translation may ask of the instrument.
    /// </summary>
    public interface IInstrumentInformation
    {
    }

    /// <summary>
    /// The framework's side of an instrument, used by its view models.
    /// </summary>
    internal interface IInstrumentInternal
    {
        /// <summary>Whether a periodic update listener is registered with the instrument.</summary>
        bool IsUpdateListenerRegistered { get; }

        /// <summary>Updates the instrument from its latest results, on the UI thread.</summary>
        void UpdateInstrument();

        /// <summary>Tells the instrument that a periodic update listener was added (true) or removed (false).</summary>
        void OnUpdateListenerAddedOrRemoved(bool added);
    }

    /// <summary>
    /// Creates instruments from the plug-ins' instrument and driver factories.
    /// </summary>
    public interface IInstrumentManager
    {
        /// <summary>
        /// The instrument factories of the plug-ins, with their metadata.
        /// </summary>
        IEnumerable<Lazy<IInstrumentFactory, IInstrumentFactoryInformation>> InstrumentFactories { get; }

        /// <summary>
        /// The driver factories of the plug-ins, with their metadata.
        /// </summary>
        IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> DriverFactories { get; }

        /// <summary>
        /// Creates an instrument and reports it to the parameters' observer.
        /// </summary>
        void CreateInstrument(InstrumentManagerCreateParameters parameters);
    }

    /// <summary>
    /// The notifications of an instrument, of which the first or last error is the current one.
    /// </summary>
    public interface IInstrumentNotificationCollection
    {
        NotificationType NotificationType { get; }
        String NotificationDescription { get; }
        void AddInstrumentNotificationCollectionObserver(IInstrumentNotificationCollectionObserver observer);
        void RemoveInstrumentNotificationCollectionObserver(IInstrumentNotificationCollectionObserver observer);
        void Add(INotification newNotification);
        void Remove(INotification notification);
        void RemoveCurrentNotification();
        void ShowMessage(String title, String message);
    }

    /// <summary>
    /// Hears the changes of an instrument's notification collection.
    /// </summary>
    public interface IInstrumentNotificationCollectionObserver
    {
        void OnUpdateNotifications(IInstrumentNotificationCollection collection, IReadOnlyCollection<INotification> allNotifications, IReadOnlyCollection<INotification> removedNotifications);
        void OnAddNotification(IInstrumentNotificationCollection collection, INotification notification, IReadOnlyCollection<INotification> allNotifications);
        void OnError(IInstrumentNotificationCollection collection, Exception exception, String message);
        void OnShowMessage(String title, String message);
    }

    /// <summary>
    /// Hands the instrument's state, attribute and interaction changes on to its observers.
    /// </summary>
    public interface IInstrumentObserverNotifier
    {
        void NotifyStateTransitionStarted(InstrumentState state);
        void NotifyStateTransitionComplete(InstrumentState state);
        void NotifyInitialize();
        void NotifyChangeMonitorMode(MonitorMode newMonitorMode);
        void NotifyQueryConfiguration();
        void NotifyUpdateConfiguration();
        void NotifyExecute();
        void NotifyStart();
        void NotifyStop(bool goalStateIsStarted, bool previousStateIsStarted);
        void NotifyClose();
        void NotifyError(AggregateException exception);
        void NotifyShutdown();
        void NotifyIsInteractionEnabledChange();
        void NotifyChangeAttributes(IReadOnlyCollection<IAttribute> attributes);
        void NotifyChangedAttributeSources(IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> addedAttributeSources, IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> removedAttributeSources);
        void BeginNotifyDynamicChanges();
        void EndNotifyDynamicChanges();
        /// <summary>Creates the strategy that handles an error raised during a state transition.</summary>
        IInstrumentErrorStrategy CreateErrorStrategy(AggregateException exception);
    }

    /// <summary>
    /// The instrument's operations on its driver, which the instrument's state machine calls in each state.
    /// </summary>
    public interface IInstrumentOperations<TMementoType, TDriverOperationsType>
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        /// <summary>Hears about the work of the instrument.</summary>
        IWorkObserver InstrumentWorkObserver { get; set; }

        /// <summary>Opens the driver session.</summary>
        void Initialize(TMementoType instrumentMemento, bool reset);

        /// <summary>Starts the driver session.</summary>
        void Start(TMementoType instrumentMemento);

        /// <summary>Stops the driver session.</summary>
        void Stop(TMementoType instrumentMemento);

        /// <summary>Validates the driver's configuration.</summary>
        void ValidateConfiguration(TMementoType instrumentMemento);

        /// <summary>Clears the driver's configuration.</summary>
        void ClearConfiguration(TMementoType instrumentMemento);

        /// <summary>Marks the configuration as not validated.</summary>
        void InvalidateConfiguration();

        /// <summary>Closes the driver session.</summary>
        void Close(TMementoType instrumentMemento);

        /// <summary>Aborts the driver session.</summary>
        void Abort(TMementoType instrumentMemento);

        /// <summary>Applies the memento's changed attributes to the driver.</summary>
        void UpdateConfiguration(TMementoType instrumentMemento, IUpdateInformation updateInformation);

        /// <summary>Whether the update needs the driver's configuration cleared first.</summary>
        bool ShouldClearConfiguration(IUpdateInformation updateInformation);

        /// <summary>Reads the driver's configuration into the memento.</summary>
        void QueryConfiguration(TMementoType instrumentMemento);

        /// <summary>Starts a batch of driver calls; disposing the result ends it.</summary>
        IDisposable EnterBatchScope(TMementoType memento);

        /// <summary>Whether the instrument starts again after its monitor mode changes.</summary>
        bool ShouldStartAfterMonitorModeChange(IInstrumentMemento memento);
    }

    /// <summary>
    /// A group of view model attributes shown as a group of the instrument panels, with its own header visual and
    /// context menu.
    /// </summary>
    public interface IInstrumentPanelsGroupViewModelAttribute : IGroupViewModelAttribute
    {
    }

    /// <summary>
    /// The view model of an instrument shown in instrument panels: a header, a settings panel and tier two views.
    /// </summary>
    public interface IInstrumentPanelsInstrumentViewModel : IInstrumentViewModel
    {
        /// <summary>How the instrument is presented; set by the host.</summary>
        PanelPresentation PanelPresentation { get; set; }

        /// <summary>Whether the display panel's visual is made for the presentation.</summary>
        bool ShouldCreateDisplayPanelVisual { get; }

        /// <summary>Whether the settings panel's visual is made for the presentation.</summary>
        bool ShouldCreateSettingsPanelVisual { get; }

        /// <summary>The provider of the instrument's menu.</summary>
        IMenuProvider MenuProvider { get; }

        /// <summary>Redraws the settings panel; set by the panels' view.</summary>
        Action RedrawSettingsPanelDelegate { get; set; }

        /// <summary>Clears the tier two content; set by the panels' view.</summary>
        Action ClearTierTwoContentDelegate { get; set; }

        /// <summary>The subtitle of the header.</summary>
        string HeaderSubtitle { get; }

        /// <summary>Asks the view to redraw the settings panel.</summary>
        void OnRedrawSettingsPanel();

        /// <summary>Asks the view to clear the tier two content.</summary>
        void OnClearTierTwoContent();

        /// <summary>Called when the pin and site preferences change.</summary>
        void OnPinSiteAwarePreferencesChanged();

        /// <summary>Called when the user chooses another site to show.</summary>
        void OnSiteFilterChanged(int chosenSite);

        /// <summary>The tier two hosts the instrument opens, by their identifier.</summary>
        IReadOnlyDictionary<string, InstrumentPanelsTierTwoHostInformation> CollectTierTwoInformation();

        /// <summary>Creates the custom section of the header panel.</summary>
        FrameworkElement CreateHeaderPanelCustomSection();

        /// <summary>Creates the view model attributes of the settings panel.</summary>
        IEnumerable<IViewModelAttribute> CreateSettingsPanelViewModelAttributes();

        /// <summary>The minimum height of the large panel.</summary>
        double GetLargePanelMinimumHeight();

        /// <summary>Closes the calibration windows the instrument opened.</summary>
        void CloseCalibrationWindows();
    }

    /// <summary>
    /// An item of the tier two list: a group of view model attributes, or a separator.
    /// </summary>
    public interface IInstrumentPanelsTierTwoListItem
    {
    }

    /// <summary>
    /// The visualization view of an instrument, made by its view model.
    /// </summary>
    public interface IInstrumentView
    {
    }

    /// <summary>
    /// The view model of an instrument.
    /// </summary>
    public interface IInstrumentViewModel : IViewModelAttributeActionAggregator
    {
        /// <summary>The instrument.</summary>
        IInstrument Instrument { get; }

        /// <summary>The composition host.</summary>
        NationalInstruments.Composition.ICompositionHost Host { get; }

        /// <summary>Whether changes of the channel selection are held back.</summary>
        bool DisableChannelSelectionUpdate { get; set; }

        /// <summary>Adds an observer that is told when the view model is finalized.</summary>
        void AddFinalizeObserver(IFinalizeViewModelObserver observer);

        /// <summary>Adds an observer of the instrument's state.</summary>
        void AddStateObserver(IInstrumentStateObserver observer);
    }

    public interface IIntegerAttribute : IAttribute, IIntegerViewModelAttributeFactory
    {
        Int64 CurrentValue { get; set; }
        Int64 Minimum { get; }
        Int64 Maximum { get; }
        Int64 Interval { get; set; }
        IUnits Units { get; set; }
        INumericValueFormatter ValueFormatter { get; }
        String FormattedValueWithUnits { get; }
        String FormattedUnits { get; }
        void UpdateRangeAndValue(Int64 value, Int64 minimum, Int64 maximum, IUnits units);
        IIntegerAttribute Duplicate();
    }

    public interface IIntegerViewModelAttribute : IViewModelAttribute
    {
        Nullable<Int64> CurrentValue { get; set; }
        String FormattedUnits { get; }
        Int64 Minimum { get; }
        Int64 Maximum { get; }
        Int64 Interval { get; }
        IUnits Units { get; }
        String FormattedValueWithUnits { get; }
        INumericValueFormatter ValueFormatter { get; }
    }

    public interface IIntegerViewModelAttributeFactory
    {
        IIntegerViewModelAttribute CreateIntegerViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);
        IIntegerViewModelAttribute CreateIntegerViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name);
        IIntegerViewModelAttribute CreateReadOnlyIntegerViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);
    }

    /// <summary>
    /// An enum value information with a key that stays the same whatever text the value shows.
    /// </summary>
    public interface IKeyedEnumValueInformation : IEnumValueInformation, IEquatable<IKeyedEnumValueInformation>
    {
        String Key { get; set; }
    }

    public interface IKeyedEnumViewModelAttribute : IViewModelAttribute
    {
        String CurrentValueKeyString { get; set; }
        IEnumerable<IKeyedEnumValueInformation> SupportedKeyedValuesAndInformation { get; }
    }

    public interface IKeyedEnumViewModelAttributeFactory
    {
        IKeyedEnumViewModelAttribute CreateKeyedEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);
    }

    /// <summary>
    /// The keys and versions of a JSON format: the canonical version written, and the versions it can read.
    /// </summary>
    public interface ILexicon
    {
        Int32 Version { get; }
        Double ApplicationVersion { get; }
        String FormatVersion { get; }
        String ApplicationFormatVersion { get; }
    }

    /// <summary>
    /// A set of attributes that the framework synchronizes between the user's model and the driver.
    /// </summary>
    public interface IMemento
    {
        IReadOnlyCollection<IAttribute> SynchronizedAttributes { get; }
    }

    /// <summary>
    /// Actions registered per model attribute, run when the attributes change.
    /// </summary>
    public interface IModelAttributeActionList
    {
        void Add(IAttribute attribute, Action action);
        void Add<T>(IAttribute attribute, System.Linq.Expressions.Expression<Func<T>> expression);
        void AddMany(IAttribute attribute, params String[] propertyNames);
    }

    /// <summary>
    /// Checks names that users give to devices and channels.
    /// </summary>
    public interface INameValidator
    {
        /// <summary>
        /// Checks the name as a name of the given kind.
        /// </summary>
        NameValidationResult ValidateName(string name, NameValidationType nameValidationType);
    }

    public interface IPinoutAttribute : IAttribute, IAttributeExchange, IViewModelAttributeFactory, IUpdateActionFactory, IPinoutViewModelAttributeFactory
    {
        IHelpSource CurrentValue { get; set; }
        /// <summary>
        /// The `new` modifier hides the inherited Duplicate so that callers get an IPinoutAttribute
        /// back without a cast. An implementation has to return the same object from both the
        /// inherited and the hiding Duplicate.
        /// </summary>
        new IPinoutAttribute Duplicate();
    }

    public interface IPinoutViewModelAttributeFactory
    {
        /// <summary>
        /// Each typed factory pairs an editable creator with a read-only creator that takes the
        /// same arguments, so callers can switch between them without changing what they pass.
        /// </summary>
        IPinoutViewModelAttribute CreatePinoutViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name);
        IPinoutViewModelAttribute CreateReadOnlyPinoutViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name);
    }

    public interface IPinoutViewModelAttribute : IViewModelAttribute
    {
        IHelpSource CurrentValue { get; set; }
    }

    public interface IPersistenceItemViewModel : INotifyPropertyChanged
    {
        void UpdatePersistence(PersistenceMode persistenceMode, Boolean isPaused);
    }

    public interface IPlotThicknessViewModelAttribute : IViewModelAttribute
    {
        Int32 CurrentValue { get; set; }
    }

    public interface IPlotThicknessViewModelAttributeFactory
    {
        IPlotThicknessViewModelAttribute CreatePlotThicknessViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name);
        IPlotThicknessViewModelAttribute CreateReadOnlyPlotThicknessViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name);
    }

    public interface IPlotVisibilityItemViewModel : INotifyPropertyChanged
    {
        String Alias { get; }
        String Name { get; }
        Boolean IsPlotItemVisible { get; }
        String PlotColor { get; }
        IBooleanViewModelAttribute PlotVisible { get; }
        String PlotVisibilityGroupLabel { get; }
        Boolean EnabledInPlotVisibilityList { get; }
        PlotType PlotType { get; }
    }

    /// <summary>
    /// This combines measurement formatting with configuration exchange, so a formatter's state,
    /// including Units, takes part in import and export.
    /// </summary>
    public interface INumericValueFormatter : IMeasurementValueFormatter, IConfigurationExchange
    {
        IUnits Units { get; set; }

        /// <summary>
        /// The value passed in and the Double returned are separate, so callers should use the
        /// return value and not assume the argument was changed.
        /// </summary>
        Double UpdateUnit(Double value);

        /// <summary>
        /// Copies the contents of the other formatter into this one
        /// </summary>
        /// <param name="other">The formatter from which to copy</param>
        void DeepCopy(INumericValueFormatter other);

        /// <summary>
        /// Duplicates this formatter
        /// </summary>
        INumericValueFormatter Duplicate();
    }

    /// <summary>
    /// Notifications are IEquatable, so whatever an implementation treats as identity decides how
    /// duplicate postings compare.
    /// </summary>
    public interface INotification : IEquatable<INotification>
    {
        String Title { get; }
        String Description { get; }
        Int32 Code { get; }
        Guid Guid { get; }
        NotificationAnnouncementType AnnouncementType { get; }
        IReadOnlyCollection<INotificationAction> Actions { get; }
        DateTime PostedAt { get; }
        NotificationType NotificationType { get; }
        /// <summary>
        /// When this is true, Close is not what dismissing the notification is meant to do.
        /// </summary>
        Boolean ExitApplicationInsteadOfClose { get; }
        NotificationIdentifier Identifier { get; }
        Exception Exception { get; }
        void Close();
    }

    public interface INotificationAction
    {
        String Description { get; }
        Action Action { get; }
        /// <summary>
        /// When this is true, running the action is expected to dismiss a modal dialog as well.
        /// </summary>
        Boolean DismissModalDialog { get; }
    }

    public interface IPinMapService
    {
        IPinMap PinMap { get; }

        /// <summary>
        /// This is a plain EventHandler with no arguments. Handlers have to read PinMap and the
        /// other properties again to see the new state.
        /// </summary>
        event EventHandler ActivePinMapChanged;

        Boolean IsActive { get; }
        Boolean FileIsValid { get; }
        Boolean FileExists { get; }
        String FullFilePath { get; }
        Boolean ContainsSystemPins { get; }
        IEnumerable<String> Devices { get; }
        IEnumerable<Int32> Sites { get; }
        IEnumerable<IConnection> Connections { get; }
        /// <summary>
        /// The outer key is a string source and the inner key is an Int32 site, so a lookup takes a
        /// source first and then a site. Each entry holds a list, because one source and site can
        /// map to several connections.
        /// </summary>
        IReadOnlyDictionary<String, IReadOnlyDictionary<Int32, IReadOnlyList<IConnection>>> ConnectionsBySourceAndSite { get; }

        /// <summary>
        /// This can be awaited before reading the properties above; the members do not show whether
        /// they are valid earlier.
        /// </summary>
        Task WaitForLoadedAsync();
    }

    public interface IPollTimerObserver
    {
        /// <summary>
        /// Called when the poll timer is ready to create poll work items.
        /// </summary>
        /// <param name="timer">The timer.</param>
        /// <returns>The poll work items.</returns>
        IReadOnlyList<WorkItem> OnCreatePollWorkItems(IPollTimer timer);

        /// <summary>
        /// Called when the poll timer is canceled.
        /// </summary>
        /// <param name="timer">The timer.</param>
        void OnCancel(IPollTimer timer);

        /// <summary>
        /// Called when the poll timer has an exception to report.
        /// </summary>
        /// <param name="timer">The timer.</param>
        /// <param name="exception">The exception.</param>
        void OnException(IPollTimer timer, AggregateException exception);
    }

    public interface IPollTimer
    {
        IPollTimerObserver Observer { get; set; }
        IRunModeInformation RunModeInformation { get; set; }
        void Start();
        void Stop();
        /// <summary>
        /// The interval is a Double with no unit stated in the signature. Callers have to match the
        /// unit that implementations expect.
        /// </summary>
        void SetInterval(Double interval);
    }

    /// <summary>
    /// An instrument whose work the poll timer of its constructor parameters can drive.
    /// </summary>
    public interface IPollableInstrument<TMementoType> : IInstrument
        where TMementoType : class, IInstrumentMemento
    {
    }

    public interface IPollingInstrumentOperations<TMementoType, TDriverOperationsType> :
        ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType>
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        /// <summary>
        /// This is queried per memento, so the poll interval can depend on the current instrument
        /// configuration.
        /// </summary>
        Double GetPollInterval(TMementoType instrumentMemento);
    }

    public interface IProvideAttributesCausingAveragingReset
    {
        IEnumerable<IAttribute> CollectAttributesCausingAveragingReset();
    }

    public interface IProvideAttributesCausingPersistenceClear
    {
        IEnumerable<IAttribute> CollectAttributesCausingPersistenceClear();
    }

    public interface IRange
    {
        Double Minimum { get; }
        Double Maximum { get; }
        IUnits Units { get; }
        Boolean AutoRange { get; }
        String Description { get; }
    }

    public interface IReferenceAttribute<TValueType> : IAttribute, IAttributeExchange, IViewModelAttributeFactory, IUpdateActionFactory
    {
        /// <summary>
        /// Reference-typed values are compared and copied through these methods instead of by
        /// assignment. DeepCopyValue takes the other value's contents into this attribute.
        /// </summary>
        Boolean EqualsValue(TValueType otherValue);
        void DeepCopyValue(TValueType otherValue);
    }

    public interface IRegistry
    {
        /// <summary>
        /// This follows the Try pattern. When it returns false, `result` is not meant to be used.
        /// </summary>
        Boolean TryReadStringValue(Microsoft.Win32.RegistryHive hive, Microsoft.Win32.RegistryView view, String keyPath, String valueName, out String result);
    }

    public interface IRelativeWaveformAttribute<TSampleType> : IReferenceAttribute<RelativeWaveform<TSampleType>>
    {
        RelativeWaveform<TSampleType> CurrentValue { get; }
        AcquisitionMode AcquisitionMode { get; }
        void ClearWaveform();
        /// <summary>
        /// A single call replaces the timing metadata and the samples together, so they can never
        /// be set out of step. UpdateTimeOffset changes only the offset.
        /// </summary>
        void UpdateWaveform(Double startTime, Double timeOffset, Double sampleInterval, AcquisitionMode acquisitionMode, TSampleType[] samples);
        void UpdateTimeOffset(Double timeOffset);
        /// <summary>
        /// This maps a time in seconds onto a sample index, using the timing values from the last
        /// update.
        /// </summary>
        Int32 GetIndexAtTimeInSeconds(Double seconds);
    }

    public interface IRunModeInformationStrategy
    {
        Boolean ShouldStop { get; }
    }
    /// <summary>
    /// This mirrors IRunModeInformationStrategy's member, but the two interfaces are unrelated
    /// types, so one cannot be passed where the other is expected.
    /// </summary>
    public interface IRunModeInformation
    {
        Boolean ShouldStop { get; }
    }

    public interface ISelfCalibrationObserver
    {
        ISystemModelContent DeviceModelContent { get; }
        void OnSelfCalibrationComplete(DeploymentResult selfCalibrationResult);
    }

    public interface ISessionParameters
    {
        /// <summary>
        /// Gets the session identifier of a value type such as Int64 or Guid.
        /// </summary>
        /// <typeparam name="TValueType">The value type of the identifier</typeparam>
        TValueType GetSessionIdentifier<TValueType>();
    }

    public interface ISessionTypeInformation
    {
        /// <summary>
        /// Determines if the driver should start with the Auto Launch to Monitor Mode behavior.
        /// </summary>
        /// <param name="serverIdentifier">The MeasurementServer from which this model.</param>
        /// <param name="activeDevices">The devices that are active.</param>
        /// <param name="deviceIdToSessionInfoCache">The Device Id to Session Info Cache. This is an optional parameter.</param>
        /// <returns>True if Auto Launch To Monitor is required.</returns>
        Boolean ShouldAutoLaunchToMonitorMode(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<String> activeDevices, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        /// Determines if the hardware at the global level is currently reserved by this device.
        /// </summary>
        /// <param name="serverIdentifier">The MeasurementServer from which this model.</param>
        /// <param name="activeDevices">The devices that are active.</param>
        /// <param name="deviceIdToSessionInfoCache">The Device Id to Session Info Cache. This is an optional parameter.</param>
        Boolean IsAtleastOneHardwareSessionReservedByThisTask(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<String> activeDevices, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        /// Determines if at least one high-priority session is reserved by this model instance.
        /// </summary>
        /// <param name="serverIdentifier">The MeasurementServer from which this model instance uses reservations.</param>
        /// <param name="activeDevices">The devices that are active.</param>
        /// <param name="deviceIdToSessionInfoCache">The Device Id to Session Info Cache. This is an optional parameter.</param>
        Boolean IsAtLeastOneHighPrioritySessionReservedByThisTask(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<String> activeDevices, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        /// Determines if the device is currently reserved by this model instance.
        /// </summary>
        /// <param name="serverIdentifier">The MeasurementServer from which this model instance uses reservations.</param>
        /// <param name="resourceName">The hardware resource to check.</param>
        /// <param name="deviceIdToSessionInfoCache">The Device Id to Session Info Cache. This is an optional parameter.</param>
        Boolean IsHardwareSessionReservedForSourceInCurrentTask(GrpcDeviceServerIdentifier serverIdentifier, String resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        /// Determines if the device is currently reserved by any task.
        /// </summary>
        /// <param name="serverIdentifier">The MeasurementServer from which this model instance uses reservations.</param>
        /// <param name="resourceName">The hardware resource to check.</param>
        /// <param name="deviceIdToSessionInfoCache">The Device Id to Session Info Cache. This is an optional parameter.</param>
        Boolean IsHardwareSessionReservedForSource(GrpcDeviceServerIdentifier serverIdentifier, String resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        /// Determines if a hardware resource has high-priority sessions in use.
        /// </summary>
        /// <param name="serverIdentifier">The MeasurementServer from which this model instance uses reservations.</param>
        /// <param name="resourceName">The hardware resource to check.</param>
        /// <param name="deviceIdToSessionInfoCache">The Device Id to Session Info Cache. This is an optional parameter.</param>
        Boolean DoesHighPrioritySessionExistForSource(GrpcDeviceServerIdentifier serverIdentifier, String resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        /// Determines if a hardware resource has calibration sessions in use.
        /// </summary>
        /// <param name="serverIdentifier">The MeasurementServer from which this model instance uses reservations.</param>
        /// <param name="activeDevices">The devices that are active.</param>
        /// <param name="deviceIdToSessionInfoCache">The Device Id to Session Info Cache. This is an optional parameter.</param>
        Boolean DoesCalibrationSessionsExistForAnyDevices(GrpcDeviceServerIdentifier serverIdentifier, IEnumerable<String> activeDevices, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        /// Returns the Session Type that should be used for this Driver based on its usage.
        /// This logic is designed to used during the FGV ConfigOnly pass to determine the Session Type.
        /// </summary>
        /// <param name="instrumentMemento">Instrument Memento of the Module driver.</param>
        /// <param name="updateInformation">The Update information related to the module driver.</param>  
        /// <returns>Session Type for the model</returns>
        SessionType GetPreferredSessionTypeForInstrument(IInstrumentMemento instrumentMemento, IUpdateInformation updateInformation);
    }

    public interface ISettingsPanelViewModelAttributeBuilder : IViewModelAttributeBuilder
    {
        /// <summary>
        /// Starts a new section with the specified title.  Returns an object that when disposed creates a new section.
        /// </summary>
        IDisposable AddSection(String title);

        /// <summary>
        /// Starts a new section with the specified title containing a context menu.  Returns an object that when disposed creates a new section.
        /// </summary>
        IDisposable AddSection(String title, ContextMenuService contextMenuService);

        /// <summary>
        /// Starts a new section with the specified title containing custom header controls.  Returns an object that when disposed creates a new section.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        IDisposable AddSection(String title, FrameworkElement headerControls);

        /// <summary>
        /// Starts a new section with the specified title containing custom header controls.  Returns an object that when disposed creates a new section.
        /// </summary>
        IDisposable AddSection(String title, VisualFactory headerControlsFactory);

        /// <summary>
        /// Starts a new section with the specified title containing custom header controls and a context menu.  Returns an object that when disposed creates a new section.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        IDisposable AddSection(String title, FrameworkElement headerControls, ContextMenuService contextMenuService);

        /// <summary>
        /// Starts a new section with the specified title containing custom header controls and a context menu.  Returns an object that when disposed creates a new section.
        /// </summary>
        IDisposable AddSection(String title, VisualFactory headerControlsFactory, ContextMenuService contextMenuService);

        /// <summary>
        /// Starts a new section with the specified title and tier two information.  Returns an object that when disposed creates a new section.
        /// </summary>
        IDisposable AddSection(String title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation);

        /// <summary>
        /// Starts a new section with the specified title and tier two information.  Returns an object that when disposed creates a new section.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        IDisposable AddSection(String title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, FrameworkElement headerControls);

        /// <summary>
        /// Starts a new section with the specified title and tier two information.  Returns an object that when disposed creates a new section.
        /// </summary>
        IDisposable AddSection(String title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, VisualFactory headerControlsFactory);

        /// <summary>
        /// Starts a new section with the specified title and tier two information.  Returns an object that when disposed creates a new section.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        IDisposable AddSection(String title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, FrameworkElement headerControls, ContextMenuService contextMenuService);

        /// <summary>
        /// Starts a new section with the specified title and tier two information.  Returns an object that when disposed creates a new section.
        /// </summary>
        IDisposable AddSection(String title, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, VisualFactory headerControlsFactory, ContextMenuService contextMenuService);

        /// <summary>
        /// Adds a custom section to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomSectionViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomSection(String title, FrameworkElement customVisual, Boolean hasTopSeparator);

        /// <summary>
        /// Adds a custom section to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomSectionViewModel.
        /// </summary>
        void AddCustomSection(String title, VisualFactory customVisualFactory, Boolean hasTopSeparator);

        /// <summary>
        /// Adds a custom section to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomSectionViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomSection(String title, FrameworkElement customVisual, FrameworkElement headerControls, Boolean hasTopSeparator);

        /// <summary>
        /// Adds a custom section to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomSectionViewModel.
        /// </summary>
        void AddCustomSection(String title, VisualFactory customVisualFactory, VisualFactory headerControlsFactory, Boolean hasTopSeparator);

        /// <summary>
        /// Adds a custom section to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomSectionViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomSection(String title, FrameworkElement customVisual, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, Boolean hasTopSeparator);

        /// <summary>
        /// Adds a custom section to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomSectionViewModel.
        /// </summary>
        void AddCustomSection(String title, VisualFactory customVisualFactory, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, Boolean hasTopSeparator);

        /// <summary>
        /// Adds a custom section to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomSectionViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomSection(String title, FrameworkElement customVisual, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, FrameworkElement headerControls, Boolean hasTopSeparator);

        /// <summary>
        /// Adds a custom section to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomSectionViewModel.
        /// </summary>
        void AddCustomSection(String title, VisualFactory customVisualFactory, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, VisualFactory headerControlsFactory, Boolean hasTopSeparator);

        /// <summary>
        /// Starts a new block in the current section.  Returns an object that when disposed creates a new block.
        /// </summary>
        IDisposable AddBlock(Boolean showSeparator);

        /// <summary>
        /// Starts a new block in the current section.  Returns an object that when disposed creates a new block.
        /// </summary>
        IDisposable AddBlock(Boolean showSeparator, String bannerColor);

        /// <summary>
        /// Starts a new block in the current section.  Returns an object that when disposed creates a new block.
        /// </summary>
        IDisposable AddBlock(Boolean showSeparator, String bannerColor, ContextMenuService contextMenuService);

        /// <summary>
        /// Adds a custom block to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomBlockViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomBlock(Boolean showSeparator, FrameworkElement customVisual);

        /// <summary>
        /// Adds a custom block to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomBlockViewModel.
        /// </summary>
        void AddCustomBlock(Boolean showSeparator, VisualFactory customVisualFactory);

        /// <summary>
        /// Adds a custom block to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomBlockViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomBlock(Boolean showSeparator, FrameworkElement customVisual, String bannerColor);

        /// <summary>
        /// Adds a custom block to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomBlockViewModel.
        /// </summary>
        void AddCustomBlock(Boolean showSeparator, VisualFactory customVisualFactory, String bannerColor);

        /// <summary>
        /// Starts a new row in the current block.  Returns an object that when disposed creates a new row.
        /// </summary>
        IDisposable AddRow();

        /// <summary>
        /// Starts a new row in the current block.  Returns an object that when disposed creates a new row.
        /// </summary>
        IDisposable AddRow(ContextMenuService contextMenuService);

        /// <summary>
        /// Starts a new row in the current block.  Returns an object that when disposed creates a new row.
        /// </summary>
        IDisposable AddRow(SettingsPanelRowLayoutInformation rowLayoutInformation);

        /// <summary>
        /// Starts a new row in the current block.  Returns an object that when disposed creates a new row.
        /// </summary>
        IDisposable AddRow(SettingsPanelRowLayoutInformation rowLayoutInformation, ContextMenuService contextMenuService);

        /// <summary>
        /// Starts a new row in the current block.  Returns an object that when disposed creates a new row.
        /// </summary>
        IDisposable AddRow(SettingsPanelRowLayoutInformation rowLayoutInformation, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation);

        /// <summary>
        /// Starts a new row in the current block.  Returns an object that when disposed creates a new row.
        /// </summary>
        IDisposable AddRow(SettingsPanelRowLayoutInformation rowLayoutInformation, ISettingsPanelGroupTierTwoInformation settingsPanelGroupTierTwoInformation, ContextMenuService contextMenuService);

        /// <summary>
        /// Adds a custom row to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomRowViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomRow(FrameworkElement customVisual);

        /// <summary>
        /// Adds a custom row to the panel.  The custom visual should be bound to a view model that implements ISettingsPanelCustomRowViewModel.
        /// </summary>
        void AddCustomRow(VisualFactory customVisualFactory);

        /// <summary>
        /// The caller passes isFirstSubheaderInSection explicitly; the builder does not work it
        /// out. helpSource is optional and defaults to null.
        /// </summary>
        void AddSubheaderRow(String title, Boolean isFirstSubheaderInSection, IHelpSource helpSource = null);
        void AddSubheaderRow(String title, String badgeText, Boolean isFirstSubheaderInSection, IHelpSource helpSource = null);
        void AddSubheaderError(String title, Boolean isFirstSubheaderInSection, IHelpSource helpSource = null);
        void AddSubheaderError(String title, String badgeText, Boolean isFirstSubheaderInSection, IHelpSource helpSource = null);
    }

    public interface ISettingsPanelGroupTierTwoInformation
    {
        String TierTwoIdentifier { get; }
        String TierTwoItemIdentifier { get; }
        IHelpSource HelpSource { get; }
    }

    public interface ISettingsPanelGroupViewModelAttribute : IInstrumentPanelsGroupViewModelAttribute
    {
        ISettingsPanelGroupTierTwoInformation SettingsPanelGroupTierTwoInformation { get; }
    }

    public interface ISettingsPanelRowGroupViewModelAttribute : ISettingsPanelGroupViewModelAttribute
    {
        SettingsPanelRowLayoutInformation RowLayoutInformation { get; }
    }

    public interface ISettingsPanelSectionGroupViewModelAttribute : ISettingsPanelGroupViewModelAttribute
    {
        [Obsolete("Use HeaderControlsFactory instead.")]
        FrameworkElement HeaderControls { get; }
        VisualFactory HeaderControlsFactory { get; }
        Boolean HasTopSeparator { get; }
    }

    public interface ISettingsPanelBlockGroupViewModelAttribute : ISettingsPanelGroupViewModelAttribute
    {
        String BannerColor { get; }
        Boolean ShowSeparator { get; }
    }

    public interface ISoftwareLimitAttributes
    {
        IBooleanAttribute SoftwareLimitsEnabled { get; }
        IDoubleAttribute SoftwareLimitLow { get; }
        IDoubleAttribute SoftwareLimitHigh { get; }
        IEnumerable<IAttribute> CollectSynchronizedChannelAttributes();
        /// <summary>
        /// The caller supplies the keys, so the same implementation can read and write software
        /// limits under different names. The `export` flag selects the direction of the exchange.
        /// </summary>
        void ExchangeConfigurationForSoftwareLimits(IConfigurationLexicon lexicon, JContainer container, Boolean export, String softwareLimitLowKey, String softwareLimitHighKey);
        void ExchangeConfigurationForSoftwareLimitsEnabled(IConfigurationLexicon lexicon, JContainer container, Boolean export, String softwareLimitsEnabledKey);
        void UpdateSoftwareLimitsMonitorMode(IInstrumentMemento instrumentMemento, Double softwareLimitMinimum, Double softwareLimitMaximum);
        /// <summary>
        /// Both bounds are passed by ref and are adjusted in place. Callers should pass copies if
        /// they need to keep the original range.
        /// </summary>
        void GetEffectiveMinAndMaxBasedOnSoftwareLimits(ref Double rangeMinimum, ref Double rangeMaximum);
    }

    public interface ISourceCapabilities
    {
        String DeviceName { get; }
        String Source { get; }
        UInt32 SlotNumber { get; }
        IEnumerable<String> SupportedFunctions { get; }
        IEnumerable<IKeyedEnumValueInformation> SupportedUIInformation { get; }
        Boolean IsSourceInUse { get; }
        void UpdateSource(String source);
    }

    /// <summary>
    /// Provides information on which source drivers support a given function group
    /// with all of the descriptors provided by source drivers.
    /// </summary>
    public interface ISourceInformation
    {
        String Source { get; }
        String ReferringAlias { get;}
        String ReferringFunction { get;}
        ReadOnlyDictionary<String, IEnumValueInformation> SupportedFunctionInformationPairs { get; }
        ISourceCapabilities SourceCapabilities { get; }
        void UpdateSource(String source);
    }

    public interface IStatisticsValueSourceRangeProvider
    {
        Double RangeValueForSorting { get; }
        String RangeDisplayString { get; }
        IViewModelAttribute RangeViewModelAttribute { get; }
    }

    public interface IStringAttribute : IAttribute, IAttributeExchange, IViewModelAttributeFactory, IUpdateActionFactory, IStringViewModelAttributeFactory, IColorViewModelAttributeFactory
    {
        String CurrentValue { get; set; }
        new IStringAttribute Duplicate();
    }

    /// <summary>
    /// A string parser interface for parsing a string for a specific data type and returns a list.
    /// </summary>
    /// <typeparam name="T">The data of type to parse</typeparam>
    public interface IStringParser<out T> where T : struct
    {
        /// <summary>
        /// Parses a string for any of its specific data type and provides a list.
        /// </summary>
        /// <param name="stringToParse">Data that will be parsed</param>
        /// <returns>A list indicating data that is parsed</returns>
        IEnumerable<T[]> Parse(string stringToParse);
    }

    public interface IStringViewModelAttributeFactory
    {
        IStringViewModelAttribute CreateStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name, ViewModelAttributeUtility.CanApplyStringDelegate canApplyDelegate = null, StringControlType controlType = StringControlType.TextBox);
        IStringViewModelAttribute CreateStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name, ViewModelAttributeUtility.CanApplyStringDelegate canApplyDelegate, StringControlType controlType, ViewModelAttributeOptions viewModelAttributeOptions);
        IStringViewModelAttribute CreateStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, ViewModelAttributeUtility.CanApplyStringDelegate canApplyDelegate = null);

        IStringViewModelAttribute CreateReadOnlyStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name, StringControlType controlType = StringControlType.TextBox);
        IStringViewModelAttribute CreateReadOnlyStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name, StringControlType controlType, ViewModelAttributeOptions viewModelAttributeOptions);
        IStringViewModelAttribute CreateReadOnlyStringViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);
    }

    public interface IStringViewModelAttribute : IViewModelAttribute
    {
        String CurrentValue { get; set; }
        FontStyle FontStyle { get; }
        StringControlType ControlType { get; }
        Boolean CanApplyValue(String value);
    }

    /// <summary>
    /// This filter is internal, so it is only visible inside this assembly.
    /// </summary>
    internal interface ISupportedDevicesFilter
    {
        IEnumerable<IDeviceDescriptor> IdentifySupportedDevices(IReadOnlyList<ISystemModelContent> candidateItems);
    }

    /// <summary>
    /// TEventType is contravariant, so an implementation for a broader event type can be used where
    /// a narrower one is expected.
    /// </summary>
    public interface ISynchronizationOperations<in TEventType>
    {
        void ConfigureEventExport(
            SourceIdentificationInformation sourceIdInfo,
            TEventType eventName,
            String destinationTerminal);

        /// <summary>
        /// The destination terminal is returned through an out parameter rather than a return
        /// value.
        /// </summary>
        void QueryExportedEvent(
            SourceIdentificationInformation sourceIdInfo,
            TEventType eventName,
            out String destinationTerminal);
    }

    public interface ITask
    {
        String TaskName { get; }
        String InstrumentName { get; }
        String DriverName { get; }
        String Configuration { get; }
        String DeviceList { get; }
        Boolean IsStopped { get; }
        Boolean FirstOpen { get; }

        IEnumerable<DeviceIdentifier> StartupDevices { get; }
    }

    public interface ITaskNameProvider
    {
        String TaskName { get; }
    }

    public interface ITerminalsInformation
    {
        IReadOnlyCollection<string> GetAvailableTerminals();
        IReadOnlyCollection<string> GetTerminalsForDevices(IEnumerable<string> deviceNames);
    }

    public interface ITestStandAttributeDisplayInformationSource
    {
        IEnumerable<IAttributeDisplayInformation> CollectAttributesForTestStandExport();
    }

    public interface ITierTwoGroupViewModelAttribute : IInstrumentPanelsGroupViewModelAttribute
    {
        System.Windows.GridLength CustomVisualRowHeight { get; }
    }

    public interface ITierTwoViewModelAttributeBuilder : IViewModelAttributeBuilder
    {
        /// <summary>
        /// Starts a new group with the specified label text.  Returns an object that when disposed creates a new section.
        /// </summary>
        IDisposable AddGroup(String labelText);

        /// <summary>
        /// Adds a custom group to the panel.  The custom visual should be bound to a view model that implements ITierTwoCustomGroupViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomGroup(String labelText, FrameworkElement customVisual);

        /// <summary>
        /// Adds a custom group to the panel.  The custom visual should be bound to a view model that implements ITierTwoCustomGroupViewModel.
        /// </summary>
        void AddCustomGroup(String labelText, VisualFactory customVisualFactory);

        /// <summary>
        /// Adds a custom item containing a custom visual to the panel.  The items will automatically occupy their own group.  The custom visual should be bound to a view model that implements ITierTwoCustomItemViewModel.
        /// </summary>
        [Obsolete("Use an overload that takes a VisualFactory instead.")]
        void AddCustomItem(FrameworkElement customVisual, GridLength customVisualRowHeight);

        /// <summary>
        /// Adds a custom item containing a custom visual to the panel.  The items will automatically occupy their own group.  The custom visual should be bound to a view model that implements ITierTwoCustomItemViewModel.
        /// </summary>
        void AddCustomItem(VisualFactory customVisualFactory, GridLength customVisualRowHeight);

        /// <summary>
        /// Unlike AddGroup, this returns nothing, so a heading opens no scope.
        /// </summary>
        void AddHeading(String labelText);
    }

    public interface ITimeDomainChannel : IChannel, IAttributeSource, IComparable<IChannel>, IComparable, IZIndexProvider
    {
        IDoubleAttribute VerticalPosition { get; }
        IDoubleAttribute VerticalOffset { get; }
        IEnumAttribute<Double> YUnitsPerDiv { get; }
        IEnumAttribute<DisplayMode> DisplayMode { get; }
        IDoubleRelativeWaveformAttribute RawData { get; }
        IDoubleRelativeWaveformAttribute Waveform { get; }
        IDoubleRelativeWaveformAttribute ThumbnailWaveform { get; }
        Double VerticalRangeValue { get; }
        String ChannelNumber { get; }
        /// <summary>
        /// The time is measured in seconds from the trigger position, and the caller chooses the
        /// y-axis units for the returned value.
        /// </summary>
        Double GetValueAtTime(Double secondsSinceTriggerPosition, Units yAxisUnits);
        void ClearWaveformAndMeasurements();
    }

    public interface ITimestampAttribute : IAttribute, IAttributeExchange, IViewModelAttributeFactory, IUpdateActionFactory, ITimestampViewModelAttributeFactory
    {
        PrecisionDateTime CurrentValue { get; set; }
        String FormattedValue { get; }
        new ITimestampAttribute Duplicate();
    }

    public interface ITimestampViewModelAttributeFactory
    {
        ITimestampViewModelAttribute CreateTimestampViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, String name);
    }

    public interface ITimestampViewModelAttribute : IViewModelAttribute
    {
        PrecisionDateTime CurrentValue { get; set; }
    }

    public interface ITimestampValueFormatter : IConfigurationExchange
    {
        TimestampFormat TimestampFormat { get; set; }
        String BuildFormatString(PrecisionDateTime value, ValuePresenterArgs args);
        void DeepCopy(ITimestampValueFormatter other);
    }

    public interface ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType> :
        IInstrumentOperations<TMementoType, TDriverOperationsType>
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        // Rapid update of ranges after a queued command
        void UpdateImmediateAttributes(TMementoType instrumentMemento, IEnumerable<IAttribute> changedImmediateDriverAttributes);

        // Called repeatedly during acquisition
        void Execute(TMementoType instrumentMemento);

        // Called when the user requests the instrument to stop without finishing
        void Cancel();
    }

    public interface IUndoRedo
    {
        Boolean CanUndo { get; }
        Boolean CanRedo { get; }
        void Undo();
        void Redo();
        /// <summary>
        /// The caller supplies both the redo and the undo action. The undo stack holds no way to
        /// reverse a change by itself.
        /// </summary>
        void AddToUndoStack(IAttributeUpdateStrategy attributeUpdateStrategy, IAttribute modelAttribute, IUpdateAction redoAction, IUpdateAction undoAction);
        void ClearStacks();
    }

    public interface IUnifiedDeviceDiscoveryObserver
    {
        void OnAddDevices(IReadOnlyList<IDeviceDescriptor> addedDevices);
        void OnRemoveDevices(IReadOnlyList<IDeviceDescriptor> removedDevices);
        /// <summary>
        /// The three lists are parallel. Entries at the same index describe one rename, so the
        /// lists must have equal lengths.
        /// </summary>
        void OnRenameDevices(IReadOnlyList<IDeviceDescriptor> renamedDevices, IReadOnlyList<String> originalNames, IReadOnlyList<String> newNames);
        void OnUpdateDevices(IReadOnlyList<IDeviceDescriptor> updatedDevices);
    }

    /// <summary>
    /// Equality is declared against the concrete Units type, not against IUnits.
    /// </summary>
    public interface IUnits : IConfigurationExchange, IEquatable<Units>
    {
        String Units { get; }
        String BaseUnits { get; }
        String FormattedUnits { get; }
        String UnitsLabel { get; }
        IEnumerable<MetricPrefix> SupportedEntryPrefixes { get; }
        Boolean HasUnits { get; }
        /// <summary>
        /// ValueMultiplier is a plain factor with no unit attached. Whether callers multiply or
        /// divide by it depends on how it is used.
        /// </summary>
        Double ValueMultiplier { get; }

        /// <summary>
        /// Copies the contents of the other IUnits into this one
        /// </summary>
        /// <param name="other">The units from which to copy</param>
        void DeepCopy(IUnits other);

        /// <summary>
        /// Duplicates this units object
        /// </summary>
        IUnits Duplicate();

        void UpdateSupportedEntryPrefixes(IEnumerable<MetricPrefix> supportedEntryPrefixes);
    }

    public interface IUpdateAction
    {
        Action Action { get; }
        UpdateBehavior UpdateBehavior { get; }
    }

    public interface IUpdateActionFactory
    {
        /// <summary>
        /// The value is taken as an Object, so type mismatches are found only when the action runs.
        /// The completion callback is passed through to the created action.
        /// </summary>
        IUpdateAction CreateUpdateAction(Object value, Action completion);
        IUpdateAction CreateRestoreValueUpdateAction(Action completion);
    }

    public interface IUpdateInformation
    {
        IReadOnlyCollection<IAttribute> ChangedDriverAttributes { get; }
        Boolean ConfigurationCleared { get; }
        Boolean IsVisitingStartedState { get; }

        IReadOnlyCollection<IChannel> AddedChannels { get; }
        IReadOnlyCollection<IChannel> RemovedChannels { get; }

        IReadOnlyCollection<String> AddedChannelSources { get; }
        IReadOnlyCollection<String> RemovedChannelSources { get; }

        UpdateBehavior UpdateBehaviorFlags { get; }

        InstrumentState FromState { get; }
        IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> RemovedAttributeSources { get; }
        IReadOnlyDictionary<IAttributeSourceManager, IEnumerable<IAttributeSource>> AddedAttributeSources { get;  }
    }

    /// <summary>
    /// This is the base contract for every view-model attribute here. The typed CurrentValue
    /// members on derived interfaces sit beside CurrentValueAsObject, so both views of a value have
    /// to stay in step.
    /// </summary>
    public interface IViewModelAttribute : INotifyPropertyChanged, IViewModelAttributeActionListProvider
    {
        String Name { get; }
        Boolean Available { get; }
        IHelpSource HelpSource { get; }
        AttributeAccess Access { get; }
        Boolean IsCellInlineEditable { get; }
        Boolean ParticipatesInMultiselect { get; set; }
        Boolean Pending { get; }
        Boolean LiveUpdate { get; set; }
        IGroupViewModelAttribute Parent { get; }
        String FullyQualifiedName { get; }
        String ColumnGroupingName { get; set; }
        /// <summary>
        /// This is the untyped view of the value. ValueType gives the runtime type that a value
        /// assigned here is expected to have.
        /// </summary>
        Object CurrentValueAsObject { get; set; }
        Type ValueType { get; }
        Double ColumnWeight { get; set; }
        Boolean ShowInTable { get; set; }
        String DisplayString { get; }
        ViewModelAttributeOptions ViewModelAttributeOptions { get; }
        /// <summary>
        /// This returns an enumerable rather than a single attribute, so one view-model attribute
        /// can stand for several model attributes.
        /// </summary>
        IEnumerable<IAttribute> GetModelAttributes();
    }

    /// <summary>
    /// Gathers the view model attribute action lists of a view model.
    /// </summary>
    public interface IViewModelAttributeActionAggregator
    {
        /// <summary>Adds a list of view model attribute actions.</summary>
        void AddAttributeActionList(IViewModelAttributeActionList attributeActionList);

        /// <summary>Removes a list of view model attribute actions.</summary>
        void RemoveAttributeActionList(IViewModelAttributeActionList attributeActionList);
    }

    /// <summary>
    /// Actions registered per view-model attribute, run when its model attributes change.
    /// </summary>
    public interface IViewModelAttributeActionList : IModelAttributeActionList
    {
        void Add(IViewModelAttribute attribute, Action action);
        void Add<T>(IViewModelAttribute attribute, System.Linq.Expressions.Expression<Func<T>> expression);
        void AddMany(IViewModelAttribute attribute, params String[] propertyNames);
    }

    public interface IViewModelAttributeActionListProvider
    {
        IEnumerable<IViewModelAttributeActionList> CreateViewModelAttributeActionLists();
        IEnumerable<IViewModelAttributeActionList> CreateThrottledViewModelAttributeActionLists();
    }

    public interface IViewModelAttributeFactory
    {
        IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent);
    }
}
