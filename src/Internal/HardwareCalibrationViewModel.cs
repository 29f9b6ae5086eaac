using System.Threading.Tasks;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.SystemDiagram.Design;
using NationalInstruments.SystemManagement;
using NationalInstruments.SystemModel;



namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class HardwareCalibrationViewModel : BaseViewModel
    {
        private const string DateTimeFormat = "g";
        private const string DoubleFormat = "F";
        private readonly IDeviceInformation _deviceInformation;
        private readonly IInstrument _instrument;
        private readonly ISystemModelContent _deviceModelContent;
        private readonly ICalibrationInformation _calibrationInformation;

        /// <summary>
        /// A view model that exposes the calibration information for the device.
        /// </summary>
        /// <param name="calibrationInformation">Calibration information object for the device.</param>
        /// <param name="instrument">Active instrument corresponding to the device.</param>
        /// <param name="content">System model content.</param>
        /// <param name="deviceInformation">The device information object for the device. This should be the SDI device information object as it contains extra information.</param>
        /// <param name="host">Composition host.</param>
        public HardwareCalibrationViewModel(ICalibrationInformation calibrationInformation, IInstrument instrument, ISystemModelContent content, IDeviceInformation deviceInformation, ICompositionHost host)
        {
            _deviceInformation = deviceInformation;
            _instrument = instrument;
            // Calibration refreshes go through the matching discovery content, not the content
            // passed in.
            _deviceModelContent = DiagramDiscoveryUtilities.FindMatchingDiscoveryContent(content);
            _calibrationInformation = calibrationInformation;
            // The command's enabled state is evaluated through IsSelfCalibrationSupported each
            // time WPF requeries it, so it follows connection changes.
            SelfCalibrateCommand = new RelayCommand(selfCalibrateCommand => LaunchMaxToDevice(host, content), canSelfCalibrateCommand => IsSelfCalibrationSupported());
            // Read once here; later changes on the instrument are not reflected.
            SupportsSelfCalibrationInMax = _instrument.SupportsSelfCalibrationInMax;
        }

        /// <summary>
        /// RelayCommand for launching MAX to the self-calibration dialog for this device.
        /// </summary>
        public ICommand SelfCalibrateCommand { get; }

        /// <summary>
        /// Device info.
        /// </summary>
        public string DeviceName => BaseInstrumentPanelsInstrumentViewModel.BuildDeviceInformationDisplayString(_deviceInformation);

        /// <summary>
        /// Last self-calibration temperatue.
        /// </summary>
        public string LastSelfCalibrationTemperature =>
            _calibrationInformation?.SelfCalibrationLastTemperature is double temperature and not double.MinValue
            ? $"{temperature.ToString(DoubleFormat)} {Strings.DegreesCelsius}"
            : Strings.NotAvailable;

        /// <summary>
        /// Last self-calibration date string.
        /// </summary>
        public string LastSelfCalibrationDate =>
            _calibrationInformation?.SelfCalibrationLastDateTime is System.DateTime pDateTime && pDateTime != Constants.Calibration.UnknownCalibrationDate
            ? $"{pDateTime.ToLocalTime().ToString(DateTimeFormat)}"
            : Strings.NotAvailable;

        /// <summary>
        /// Last external calibration temperatue.
        /// </summary>
        public string LastExternalCalibrationTemperature =>
            _calibrationInformation?.ExternalCalibrationLastTemperature is double temperature and not double.MinValue
            ? $"{temperature.ToString(DoubleFormat)} {Strings.DegreesCelsius}"
            : Strings.NotAvailable;

        /// <summary>
        /// Last external calibration date string.
        /// </summary>
        public string LastExternalCalibrationDate =>
            _calibrationInformation?.ExternalCalibrationLastDateTime is System.DateTime pDateTime && pDateTime != Constants.Calibration.UnknownCalibrationDate
            ? $"{pDateTime.ToLocalTime().ToString(DateTimeFormat)}"
            : Strings.NotAvailable;

        /// <summary>
        /// Date time of next recommended external calibration.
        /// </summary>
        public string NextExternalCalibration =>
            _calibrationInformation?.NextRecommendedExternalCalibration is System.DateTime pDateTime && pDateTime != Constants.Calibration.UnknownCalibrationDate
            ? $"{pDateTime.ToLocalTime().ToString(DateTimeFormat)}"
            : Strings.NotAvailable;

        /// <summary>
        /// Serial number of the device.
        /// </summary>
        public string SerialNumber =>
            _calibrationInformation?.SerialNumber is string serialNumber
                && serialNumber != "NATI S/N"
                && !_deviceInformation.IsSimulated
            ? serialNumber
            : Strings.NotAvailable;

        /// <summary>
        /// If true, self-calibration checks will be performed in the MAX app. For performance reasons, this value is fetched only upon instantiation of HardwareCalibrationViewModel.
        /// </summary>
        public bool SupportsSelfCalibrationInMax { get; }

        /// <summary>
        /// Update the self-calibration information contained in this ViewModel.
        /// </summary>
        public async void UpdateSelfCalibrationInformationAsync()
        {
            // Only the self-calibration values are re-notified; external calibration values are
            // assumed unchanged by a self-calibration.
            await _deviceModelContent.RefreshCalibrationInformationAsync();
            NotifyPropertyChanged(nameof(LastSelfCalibrationTemperature));
            NotifyPropertyChanged(nameof(LastSelfCalibrationDate));
        }

        /// <summary>
        /// Helper method for launching MAX with the correct arguments.
        /// </summary>
        /// <param name="host">The current composition host.</param>
        /// <param name="content">The system model content.</param>
        private async void LaunchMaxToDevice(ICompositionHost host, ISystemModelContent content)
        {
            // Arguments are formatted before stopping the instrument, so a formatting failure
            // happens while it is still running.
            string argument = await NiMaxLauncherUtilities.FormatMaxArgumentAsync(host, content);

            // UpdateThenStop applies these state changes and then stops the hardware, releasing
            // the device before the external tool calibrates it.
            var stopInstrument = new UpdateAction(() =>
            {
                _instrument.Memento.ConnectionStatus.CurrentValue = ConnectionStatus.Disconnecting;
                _instrument.Memento.DebugStatus.CurrentValue = DebugStatus.Cancelled;
                // Reads DebugStatus after it was just set to Cancelled, so the debug configuration
                // gets the cancelled state.
                _instrument.Memento.DebugConfiguration.UpdateInstrumentDebugState(_instrument.Memento.MonitorMode.CurrentValue, _instrument.Memento.DebugStatus.CurrentValue);
            }, UpdateBehavior.UpdateThenStop);

            _instrument.UpdateHardwareWithAction(stopInstrument);

            try
            {
                // When no argument could be formatted, the fixed identifier is passed instead;
                // 5000 is passed as the launch timeout value.
                await NiMaxLauncherUtilities.LaunchApplicationAsync(argument ?? "{445BED7A-A46D-419A-83AF-EB9A5F6E63ED}", 5000);
            }
            catch (System.Threading.Tasks.TaskCanceledException) { }
        }

        /// <summary>
        /// Determines if self-calibration can be launched.
        /// </summary>
        private bool IsSelfCalibrationSupported()
        {
            // Either dependency may be null when the view model is built without an instrument or
            // calibration data; then self-calibration is disabled.
            if (!(_instrument is IInstrument instrument && _calibrationInformation is ICalibrationInformation calibrationInformation))
            {
                return false;
            }

            // Requires a connected, non-simulated device that supports self-calibration and an
            // installed launcher.
            return instrument.Memento.ConnectionStatus.CurrentValue == ConnectionStatus.Connected
                && calibrationInformation.IsSelfCalibrationSupported
                && !_deviceInformation.IsSimulated
                && NiMaxLauncherUtilities.IsInstalled;
        }
    }
}
