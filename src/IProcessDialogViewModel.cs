using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    ///     Defines a contract that view models responsible for the calibration and self-test process dialogs
    ///     should fulfill.
    /// </summary>
    public interface IProcessDialogViewModel
    {
        /// <summary>
        ///     Gets or sets a the State of the process dialog's controls.
        /// </summary>
        ProcessDialogState ProcessDialogState { get; set; }

        /// <summary>
        ///     When applied, will perform the the intended calibration or self-test.
        /// </summary>
        ICommand ProcessCommand { get; }

        /// <summary>
        ///     When applied, will perform additional calibration steps.
        /// </summary>
        ICommand NextStepCommand { get; }

        /// <summary>
        ///     When applied, will close the process dialog.
        /// </summary>
        ICommand CloseCommand { get; }

        /// <summary>
        ///     The message to be displayed after a calibration or self-test has been performed.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        ///     The Calibration or Self-Test title.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        ///     The message above the process button.
        /// </summary>
        string Header { get; set; }

        /// <summary>
        ///     The status image displayed after performing calibratioon or self-test.
        /// </summary>
        FrameworkElement ProcessStatusImage { get; set; }

        /// <summary>
        ///     The custom control to be overlayed CalibrationDialog
        /// </summary>
        FrameworkElement CustomControl { get; }

        /// <summary>
        ///     Indicates whether a custom calibration control has been specified.
        /// </summary>
        bool ShowCustomControl { get; }

        /// <summary>
        ///     Indicates the color of rectangle behind Process Status Image
        /// </summary>
        Brush ProcessStatusBackgroundBrush { get; }

        /// <summary>
        ///     Represents a callback for notifying the UI that a request to close the dialog is made.
        /// </summary>
        EventHandler RequestClose { get; set; }

        /// <summary>
        ///     Gives the URL of the manual online to display multiple info, can be null;
        /// </summary>
        public Uri OnlineManualUrl => null;

        /// <summary>
        ///     Gives the identifier of the chm help file, can be null;
        /// </summary>
        public string ProcessCommandHelpIdentifier => null;
    }
}
