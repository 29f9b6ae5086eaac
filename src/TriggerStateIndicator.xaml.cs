using NationalInstruments.InstrumentFramework.Controls;
using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interaction logic for a dynamic indicator of trigger state.
    /// </summary>
    public partial class TriggerStateIndicator : UserControl
    {
        /// <summary>
        /// Constructor for the dynamic trigger state indicator user control assigning the data context passed in.
        /// </summary>
        /// <param name="triggerStateIndicatorViewModel">Trigger state indicator view model.</param>
        public TriggerStateIndicator(TriggerStateIndicatorViewModel triggerStateIndicatorViewModel)
        {
            InitializeComponent();
            // The view binds to the view model passed in; this control does no registration of its
            // own.
            DataContext = triggerStateIndicatorViewModel;
        }
    }
}
