using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Controls.Menu;
using NationalInstruments.InstrumentFramework.Debug;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// View model for the header of the instrument window.
    /// </summary>
    public class BaseInstrumentHeaderViewModel : BaseViewModel, IInstrumentStateObserver
    {
        /// <summary>
        /// This holds the instrument view model the header registered with as a state observer. The
        /// header reads the offline flag from it on every binding refresh.
        /// </summary>
        private readonly IInstrumentPanelsInstrumentViewModel _instrumentViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseInstrumentHeaderViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">The view model of the instrument.</param>
        public BaseInstrumentHeaderViewModel(IInstrumentPanelsInstrumentViewModel instrumentViewModel)
        {
            // The menu provider is captured once here. A later change to the view model's provider
            // is not reflected in the header.
            MenuProvider = instrumentViewModel.MenuProvider;
            _instrumentViewModel = instrumentViewModel;
            // Registering here is what delivers the configuration and monitor-mode callbacks
            // below. Without it, IsAnyDeviceOffline would never be re-read by bindings.
            _instrumentViewModel.AddStateObserver(this);
            DebugControlsViewModel = new DebugControlsViewModel(_instrumentViewModel);
        }

        /// <summary>
        /// Provider for menu choices.
        /// </summary>
        /// <value>The menu provider.</value>
        public IMenuProvider MenuProvider { get; }

        /// <summary>
        /// Gets a value indicating whether any device is offline.
        /// </summary>
        /// <value><see langword="true" /> if any device is offline; otherwise, <see langword="false" />.</value>
        public bool IsAnyDeviceOffline => _instrumentViewModel.Instrument.IsAnyDeviceOffline;

        /// <summary>
        /// Gets the debug controls view model for this view.
        /// </summary>
        /// <value>The debug controls view model.</value>
        public DebugControlsViewModel DebugControlsViewModel { get; }

        /// <inheritdoc/>
        public void OnStateTransitionStarted(IInstrument instrument, InstrumentState state)
        {
            // Don't need to do anything.
        }

        /// <inheritdoc/>
        public void OnStateTransitionComplete(IInstrument instrument, InstrumentState state)
        {
            // Don't need to do anything.
        }

        /// <inheritdoc/>
        public void OnInitialize(IInstrument instrument)
        {
            // Don't need to do anything.
        }

        /// <inheritdoc/>
        public void OnClose(IInstrument instrument)
        {
            // Don't need to do anything.
        }

        /// <inheritdoc/>
        public void OnStart(IInstrument instrument)
        {
            // Don't need to do anything.
        }

        /// <inheritdoc/>
        public void OnStop(IInstrument instrument, bool goalStateIsStarted, bool previousStateIsStarted)
        {
            // Don't need to do anything.
        }

        /// <inheritdoc/>
        public void OnQueryConfiguration(IInstrument instrument)
        {
            // Don't need to do anything.
        }

        /// <inheritdoc/>
        public void OnUpdateConfiguration(IInstrument instrument)
        {
            // IsAnyDeviceOffline is computed and raises no event of its own. A configuration
            // update can change device presence, so bindings are told to re-read it here.
            NotifyPropertyChanged(nameof(IsAnyDeviceOffline));
        }

        /// <inheritdoc/>
        public void OnChangeMonitorMode(IInstrument instrument, MonitorMode newMonitorMode)
        {
            // A monitor mode change can also alter the offline flag, so the same property change
            // is raised.
            NotifyPropertyChanged(nameof(IsAnyDeviceOffline));
        }

        /// <inheritdoc/>
        public void OnError(IInstrument instrument)
        {
            // Don't need to do anything.
        }

        /// <inheritdoc/>
        public void OnShutdown(IInstrument instrument)
        {
            // Don't need to do anything.
        }
    }
}
