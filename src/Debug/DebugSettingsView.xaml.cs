/*
 * Code-behind for the debug settings window. The constructor binds the given view model, parents
 * the window to the application's main window, and lets the view model close the window through
 * RequestClose. OnClosed undoes that hookup and detaches the view model's observer.
 */
using System;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Interaction logic for DebugSettingsView.xaml
    /// </summary>
    public partial class DebugSettingsView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DebugSettingsView"/> class.
        /// </summary>
        public DebugSettingsView(DebugSettingsViewModel debugSettingsViewModel)
        {
            InitializeComponent();
            DataContext = debugSettingsViewModel;
            Owner = System.Windows.Application.Current.MainWindow;
            // Removed again in OnClosed so the view model keeps no handler pointing at a closed
            // window.
            debugSettingsViewModel.RequestClose += DebugSettingsWindowClose;
            this.AddEscapableWindowBehavior();
        }

        /// <inheritdoc/>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            var vm = (DebugSettingsViewModel)this.DataContext;
            vm.DetachObserver();
            vm.RequestClose -= DebugSettingsWindowClose;
        }

        private void DebugSettingsWindowClose(object sender, EventArgs eventArgs)
        {
            Close();
        }
    }
}
