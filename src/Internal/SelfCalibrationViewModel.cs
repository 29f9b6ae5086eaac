/*
 * Drives the self-calibration dialog for one instrument through the Initial, InProgress and
 * Finished states. The constructor shows warning text, a static image and the default background.
 * ProcessCommand switches to a spinning image and calls the instrument's StartSelfCalibration with
 * this object as observer. The instrument then calls OnSelfCalibrationComplete, which shows
 * success, failure or warning from the status code. Each displayed property raises a change
 * notification when set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;
using Strings = NationalInstruments.InstrumentFramework.Resources.Strings;
using Images = NationalInstruments.InstrumentFramework.Resources.Images;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// This class observes completion events from the self-calibration process
    /// and communicates its state to the UI.
    /// </summary>
    internal sealed class SelfCalibrationViewModel : BaseViewModel, ISelfCalibrationObserver, IProcessDialogViewModel
    {
        /// <inheritdoc/>
        public EventHandler RequestClose { get; set; }

        public ICommand ProcessCommand { get; }

        public ICommand CloseCommand { get; }

        /// <summary>
        /// Executes an empty action, so invoking it has no effect.
        /// </summary>
        public ICommand NextStepCommand { get; } = new RelayCommand(obj => { });

        /// <inheritdoc/>
        public string Header
        {
            get => this.header;
            set
            {
                this.header = value;
                NotifyPropertyChanged(nameof(Header));
            }
        }

        /// <inheritdoc/>
        public string Message
        {
            get => this.message;
            set
            {
                this.message = value;
                NotifyPropertyChanged(nameof(Message));
            }
        }

        /// <inheritdoc/>
        public string Title
        {
            get => this.title;
            set
            {
                this.title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }

        /// <inheritdoc/>
        public FrameworkElement ProcessStatusImage
        {
            get => this.calibrationStatusImage;
            set
            {
                this.calibrationStatusImage = value;
                NotifyPropertyChanged(nameof(ProcessStatusImage));
            }
        }

        /// <summary>
        /// Stays false for the life of the object, since the private setter is not called in this
        /// class.
        /// </summary>
        public bool ShowCustomControl { get; private set; } = false;

        public FrameworkElement CustomControl { get; } = new FrameworkElement();

        /// <summary>
        /// Controls the color of the background of the content portion of the process dialog.
        /// </summary>
        public Brush ProcessStatusBackgroundBrush
        {
            get => this.processStatusBackgroundBrush;
            set
            {
                // A frozen brush can no longer be changed and, in WPF, can be used from threads
                // other than the one that created it. A brush that cannot freeze is stored as
                // given.
                if (value.CanFreeze)
                {
                    value.Freeze();
                }
                this.processStatusBackgroundBrush = value;
                NotifyPropertyChanged(nameof(ProcessStatusBackgroundBrush));
            }
        }

        public ProcessDialogState ProcessDialogState
        {
            get => this.processDialogState;
            set
            {
                this.processDialogState = value;
                NotifyPropertyChanged(nameof(ProcessDialogState));
            }
        }

        public ISystemModelContent DeviceModelContent { get; }

        public SelfCalibrationViewModel(IInstrument instrument, ISystemModelContent content, HardwareCalibrationViewModel calibrationViewModel)
        {
            this.instrument = instrument;
            DeviceModelContent = content;
            this.calibrationViewModel = calibrationViewModel;

            // The field initializer has already created this Image. Stretch.None keeps each status
            // bitmap at its own size instead of scaling it to fit.
            this.calibrationImage.Stretch = Stretch.None;
            ProcessDialogState = ProcessDialogState.Initial;
            SetCalibrationResults(Strings.SystemObligations,
                Strings.SelfCalibrationInitialWarning,
                Images.ProcessDialogInitial,
                (Brush)InstrumentPanelsResources.Instance["ProcessDialogDefaultBackgroundBrush"]);
            // Assigned to the field rather than the Title property, so no change notification is
            // raised. calibrationViewModel must already be set because its DeviceName is read
            // here; a device named Dev1 gives Dev1, a space, then the localized self-calibration
            // text.
            this.title = this.calibrationViewModel.DeviceName + " " + Strings.SelfCalibration;
            ProcessCommand = new RelayCommand(SelfCalibrate);
            CloseCommand = new RelayCommand(OnRequestClose);
        }

        /// <inheritdoc/>
        public void OnSelfCalibrationComplete(DeploymentResult result)
        {
            ProcessDialogState = ProcessDialogState.Finished;
            // Only a status code of exactly 0 counts as success, and only then is the calibration
            // view model asked to refresh its stored self-calibration information. Any other code
            // goes to DeploymentResult.StatusFailed; codes it does not flag fall through to the
            // warning branch. Every branch shows the base text, a blank line, then result.Message.
            if (result.StatusCode == 0)
            {
                SetCalibrationResults(Strings.Success,
                    Strings.SelfCalibrationSuccess + "\n\n" + result.Message,
                    Images.ProcessDialogSuccess,
                    (Brush)InstrumentPanelsResources.Instance["ProcessDialogSuccessBackgroundBrush"]);

                // Update self calibration information
                this.calibrationViewModel.UpdateSelfCalibrationInformationAsync();
            }
            else if (DeploymentResult.StatusFailed(result.StatusCode))
            {
                SetCalibrationResults(Strings.Failure,
                    Strings.SelfCalibrationFailure + "\n\n" + result.Message,
                    Images.ProcessDialogFailure,
                    (Brush)InstrumentPanelsResources.Instance["ProcessDialogErrorBackgroundBrush"]);
            }
            else
            {
                SetCalibrationResults(Strings.Warning,
                    Strings.SelfCalibrationWarning + "\n\n" + result.Message,
                    Images.ProcessDialogWarning,
                    (Brush)InstrumentPanelsResources.Instance["ProcessDialogWarningBackgroundBrush"]);
            }
        }

        private void SelfCalibrate(object obj)
        {
            // The spinner is sized square from the shared resource value. It replaces the static
            // Image as ProcessStatusImage until SetCalibrationResults puts the Image back.
            double imageSize = (double)InstrumentPanelsResources.Instance["ProcessDialogInProgressImageSize"];
            var waitingImage = new WaitingImageControl()
            {
                Height = imageSize, Width = imageSize
            };
            waitingImage.SpinningImageState = SpinningImageState.Resumed;
            waitingImage.IsDarkBackground = true;
            ProcessStatusImage = waitingImage;
            ProcessDialogState = ProcessDialogState.InProgress;
            ProcessStatusBackgroundBrush = (Brush)InstrumentPanelsResources.Instance["ProcessDialogDefaultBackgroundBrush"];
            Header = Strings.SelfCalibratePerforming;
            Message = Strings.SelfCalibrationInProgress;
            // Called last, so every in-progress property is already set when the instrument
            // starts; the instrument reports back through OnSelfCalibrationComplete on this
            // object.
            this.instrument.StartSelfCalibration(this);
        }

        private void SetCalibrationResults(string header, string message, System.Windows.Media.Imaging.BitmapImage calibrationImage,
            Brush backgroundColor)
        {
            Header = header;
            Message = message;
            // Only the Source changes. Assigning the same Image to ProcessStatusImage on the next
            // line replaces the spinner if one was showing.
            this.calibrationImage.Source = calibrationImage;
            ProcessStatusImage = this.calibrationImage;
            ProcessStatusBackgroundBrush = backgroundColor;
        }

        private void OnRequestClose(object obj)
        {
           // Raises RequestClose with this object as sender; nothing happens when no handler is
           // attached.
           this.RequestClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// One Image is reused for every static status picture, so the Stretch set in the
        /// constructor applies to all of them.
        /// </summary>
        private readonly Image calibrationImage = new Image();
        private readonly IInstrument instrument;
        private readonly HardwareCalibrationViewModel calibrationViewModel;
        private ProcessDialogState processDialogState;
        private Brush processStatusBackgroundBrush;
        private string message;
        private string header;
        private string title;
        private FrameworkElement calibrationStatusImage;
    }
}
