using System.Windows.Input;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Viewmodel class that provides data and commands for the user to manually switch between different instrument modes.
    /// </summary>
    public class DebugControlsViewModel : BaseViewModel
    {
        private readonly IInstrumentViewModel _instrumentViewModel;

        private string _instrumentModeButtonContent;
        private IViewModelAttributeActionList _attributeNotificationList;

        /// <summary>
        /// Initializes a new instance of the <see cref="DebugControlsViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">Primary view model for the instrument.</param>
        public DebugControlsViewModel(IInstrumentViewModel instrumentViewModel)
        {
            _instrumentViewModel = instrumentViewModel;
            // The command ignores its parameter; the button always toggles to the opposite of the
            // current mode.
            ChangeDebugModeCommand = new RelayCommand((o) => ChangeDebugMode());

            // Set up the InstrumentMode property with an initial status
            RegisterAttributeNotificationLists();
            // Runs after registration so the button text and visibility reflect the mode at
            // construction time, not only after the first MonitorMode change.
            SetInstrumentModeButtonContent();
        }

        /// <summary>
        /// Gets the command that changes the debug mode when prompted. 
        /// Meant to be attached to the button in the GUI.
        /// </summary>
        public ICommand ChangeDebugModeCommand { get; }

        /// <summary>
        /// Gets the content for the instrument mode button, depending on the current instrument mode.
        /// </summary>
        /// <remarks>
        /// Returns the opposite of the current mode. If the instrument is in Control mode, returns "Monitor", and vice versa.
        /// </remarks>
        public string InstrumentModeButtonContent
        {
            get
            {
                return _instrumentModeButtonContent; 
            }
            set
            {
                // Check if the content is actually changing - if not, return.
                if (_instrumentModeButtonContent != value)
                {
                    _instrumentModeButtonContent = value;
                    NotifyPropertyChanged(nameof(InstrumentModeButtonContent));
                }
            }
        }

        /// <summary>
        /// Gets whether debug control UI should be displayed.
        /// </summary>
        public bool DebugControlsVisible => !_instrumentViewModel.Instrument.Memento.MonitorMode.CurrentValue.IsStandaloneMode(_instrumentViewModel.Instrument.Memento.DebugStatus.CurrentValue);

        /// <summary>
        /// Sets up the attribute notification lists so the instrument can be updated when attribute values change.
        /// </summary>
        private void RegisterAttributeNotificationLists()
        {
            // Property-change notifications are routed through NotifyPropertyChanged, and a
            // MonitorMode change recomputes the button text.
            _attributeNotificationList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            _attributeNotificationList.Add(_instrumentViewModel.Instrument.Memento.MonitorMode, SetInstrumentModeButtonContent);
            _instrumentViewModel.AddAttributeActionList(_attributeNotificationList);
        }

        /// <summary>
        /// Determines the user interface button text from the current instrument mode.
        /// </summary>
        private void SetInstrumentModeButtonContent()
        {
            // The button offers the opposite mode when clicked - we represent this mode here.
            var monitorMode = _instrumentViewModel.Instrument.Memento.MonitorMode.CurrentValue.GetOppositeMonitorMode();

            // Any opposite mode other than Monitor shows the Control label.
            InstrumentModeButtonContent = monitorMode == MonitorMode.Monitor ? Strings.DebugMonitor : Strings.DebugControl;
            // DebugControlsVisible is computed with no backing field, so it has to be raised by
            // hand whenever the mode may have changed.
            NotifyPropertyChanged(nameof(DebugControlsVisible));
        }

        /// <summary>
        /// Determines if the instrument mode should be changed and performs that action.
        /// </summary>
        /// <remarks>
        /// This will disconnect the instrument and start it in the opposite mode, allowing the user to manually force a monitor/control hardware session.
        /// </remarks>
        private void ChangeDebugMode()
        {
            // The opposite mode is read before the change request is signalled, so it reflects the
            // mode the user saw when clicking.
            var oppositeMonitorMode = _instrumentViewModel.Instrument.Memento.MonitorMode.CurrentValue.GetOppositeMonitorMode();

            _instrumentViewModel.Instrument.Memento.OnMonitorModeChangeRequested();
            _instrumentViewModel.Instrument.OnMonitorModeChanged(this, oppositeMonitorMode);
        }
    }
}
