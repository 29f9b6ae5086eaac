/*
 * Shows the trigger state view and binds it to the given trigger state view model as its data
 * context.
 */
using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interaction logic for TriggerStateView.xaml
    /// </summary>
    public partial class TriggerStateView : UserControl
    {
        public TriggerStateView(TriggerStateViewModel triggerStateViewModel)
        {
            InitializeComponent();

            DataContext = triggerStateViewModel;
        }
    }
}
