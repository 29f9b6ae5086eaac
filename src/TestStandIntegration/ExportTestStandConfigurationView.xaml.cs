using NationalInstruments.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Controls.Shell;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// This window presents the user with a list of sessions to export, preferences for exporting test stand sessions,
    /// and buttons to either export the configuration or cancel.
    /// </summary>
    public partial class ExportTestStandConfigurationView : BaseWindow
    {
        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="T:NationalInstruments.InstrumentFramework.TestStandIntegration.ExportTestStandConfigurationView"/> class.
        /// Initializes all the attributes of the ExportTestStandConfigurationView and a reference to all the sessions&apos; information.
        /// </summary>
        /// <param name="exportTestStandConfigurationViewModel">Session information.</param>
        public ExportTestStandConfigurationView(ExportTestStandConfigurationViewModel exportTestStandConfigurationViewModel)
        {
            InitializeComponent();
            DataContext = exportTestStandConfigurationViewModel;
            // The owner must be the main window for CenterOwner startup placement to work.
            Owner = Application.Current.MainWindow;
            // Focus goes to the name box so the user can type a configuration name straight away.
            ConfigurationNameStringControl.Focus();
            LocationChanged += ExportTestStandConfigurationView_LocationChanged;
            SizeChanged += ExportTestStandConfigurationView_SizeChanged;
        }

        #endregion

        #region Private Methods

        private void ExportButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog as accepted; the bound ExportCommand saves
            // the preferences from the same click.
            DialogResult = true;
        }

        #region Warning popup event handlers
        // These event handlers force the warning popups to track their position correctly.
        private void ExportTestStandConfigurationView_LocationChanged(object sender, EventArgs e)
        {
            ForcePopupUpdatePosition();
        }

        private void ExportTestStandConfigurationView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ForcePopupUpdatePosition();
        }

        private void ForcePopupUpdatePosition()
        {
            // A popup does not move with its window on its own; nudging the offset and then
            // restoring it forces it to reposition without any net change.
            ++ConfigurationNameStringControlErrorPopup.HorizontalOffset;
            --ConfigurationNameStringControlErrorPopup.HorizontalOffset;
        }
        #endregion

        #endregion
    }
}
