/*
 * Builds the calibration window for one device: its bindings resolve against the given view model,
 * it is owned by the application's main window, and it gets the escape-to-close behavior and the
 * studio's input bindings.
 */
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using System;
using System.Windows;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A window that shows the self-calibration information and allows the user to start a self-check.
    /// </summary>
    internal partial class HardwareCalibrationView : BaseWindow
    {
        internal HardwareCalibrationView(HardwareCalibrationViewModel hardwareCalibrationViewModel)
        {
            InitializeComponent();
            DataContext = hardwareCalibrationViewModel;
            // An owned window stays in front of its owner and is minimized along with it.
            Owner = Application.Current.MainWindow;
            this.AddEscapableWindowBehavior();
            this.AddStudioWindowInputBindings();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }
    }
}
