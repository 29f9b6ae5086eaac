using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Plugins;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the base class for view models that invoke the <c>Run</c> command on an
    /// instrument.
    /// </summary>
    public class BaseRunButtonViewModel : BaseViewModel, IInstrumentStateObserver
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRunButtonViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">Instance of <see cref="IInstrumentViewModel"/>.</param>
        public BaseRunButtonViewModel(IInstrumentViewModel instrumentViewModel)
        {
            // The observer is registered here and never removed in this class, so the instrument
            // view model keeps this instance alive while it lives.
            InstrumentViewModel = instrumentViewModel;
            // Registering after the field is set matters because callbacks read
            // InstrumentViewModel and could arrive as soon as the observer is added.
            InstrumentViewModel.AddStateObserver(this);
        }

        #endregion Constructors

        #region Properties that are Bound to

        /// <summary>
        /// Gets a value indicating whether any of the <see cref="IDevice"/>s are offline or not.
        /// </summary>
        public bool IsAnyDeviceOffline => InstrumentViewModel.Instrument.IsAnyDeviceOffline;

        /// <summary>
        /// Gets a value indicating whether there are any other sessions operating at High Priority and debugging is disabled.
        /// </summary>
        public bool AnyHighPrioritySessionsAndDebuggingDisabled =>
            InstrumentViewModel.Instrument.ExternalSessionOverride == ExternalSessionOverride.DebuggingDisabled &&
            InstrumentViewModel.Instrument.ExternalSessionStatus == ExternalSessionStatus.HighPriorityFound;

        #endregion Properties that are Bound to

        #region Properties

        /// <summary>
        /// Gets the associated <see cref="IInstrumentViewModel"/>.
        /// </summary>
        protected IInstrumentViewModel InstrumentViewModel { get; }

        #endregion Properties

        #region IInstrumentObserver Interface

        /// <inheritdoc />
        public void OnChangeMonitorMode(IInstrument instrument, MonitorMode newMonitorMode)
        {
            // A monitor mode change can alter device online state, so bound controls re-read
            // IsAnyDeviceOffline.
            NotifyPropertyChanged(nameof(IsAnyDeviceOffline));
        }

        /// <inheritdoc />
        public void OnStateTransitionStarted(IInstrument instrument, InstrumentState state)
        {
        }

        public void OnStateTransitionComplete(IInstrument instrument, InstrumentState state)
        {
        }

        /// <inheritdoc />
        public void OnClose(IInstrument instrument)
        {
        }

        /// <inheritdoc />
        public void OnError(IInstrument instrument)
        {
        }

        /// <inheritdoc />
        public void OnInitialize(IInstrument instrument)
        {
        }

        /// <inheritdoc />
        public void OnQueryConfiguration(IInstrument instrument)
        {
        }

        /// <inheritdoc />
        public void OnShutdown(IInstrument instrument)
        {
        }

        /// <inheritdoc />
        public virtual void OnStart(IInstrument instrument)
        {
        }

        /// <inheritdoc />
        public virtual void OnStop(IInstrument instrument, bool goalStateIsStarted, bool previousStateIsStarted)
        {
        }

        /// <inheritdoc />
        public void OnUpdateConfiguration(IInstrument instrument)
        {
            // A configuration update can change both device presence and external session status,
            // so both derived properties are re-raised.
            NotifyPropertyChanged(nameof(IsAnyDeviceOffline));
            NotifyPropertyChanged(nameof(AnyHighPrioritySessionsAndDebuggingDisabled));
        }

        #endregion IInstrumentObserver Interface

        /// <summary>
        /// Determines if <see cref="ICommand.Execute(object)"/> can be called on the associated <c>Run</c>
        /// command.
        /// </summary>
        /// <param name="canExecuteParameter">Parameter object, can be null.</param>
        protected virtual bool CanExecuteRunCommand(object canExecuteParameter)
        {
            // Both the view model and its instrument may be absent here, so each step uses null
            // propagation before the guard below.
            var instrument = InstrumentViewModel?.Instrument;
            var memento = instrument?.Memento;

            // Without an instrument and memento there is no state to judge, so the Run command
            // stays disabled.
            if (memento == null || instrument == null)
            {
                return false;
            }

            var anyDeviceOffline = instrument.IsAnyDeviceOffline;
            // Both checks read the monitor mode and debug status from the memento together, so a
            // run is blocked while waiting for sessions or while monitoring.
            var isWaitingForSessions = memento.MonitorMode.CurrentValue.IsWaitingForSessions(memento.DebugStatus.CurrentValue);
            var isMonitorMode = memento.MonitorMode.CurrentValue.IsMonitorMode(memento.DebugStatus.CurrentValue);

            // Run is allowed only when every blocking condition is false; any single one disables
            // the button.
            return !isWaitingForSessions && !isMonitorMode && !anyDeviceOffline && !AnyHighPrioritySessionsAndDebuggingDisabled;
        }
    }
}
