using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A tier 1 user control to be used with device tier 2 editors (currently device settings and external properties).
    /// </summary>
    public partial class TierOneIndicatorForTierTwoView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of <see cref="TierOneIndicatorForTierTwoView"/> class
        /// </summary>
        /// <param name="viewModel">The TierOneIndicatorForTierTwoViewModel</param>
        public TierOneIndicatorForTierTwoView(TierOneIndicatorForTierTwoViewModel viewModel)
        {
            InitializeComponent();
            // The view model is set after InitializeComponent, so bindings resolve once it is
            // assigned.
            DataContext = viewModel;
        }

        /// <summary>
        /// Unregisters the device settings content model attribute notification list, releasing all references to the device settings editor view model.
        /// </summary>
        public void UnregisterAttributeNotificationLists()
        {
            // Assumes DataContext is still the view model given to the constructor; replacing it
            // with another type makes this cast throw.
            var viewModel = (TierOneIndicatorForTierTwoViewModel)DataContext;
            viewModel.UnregisterAttributeNotificationLists();
        }
    }
}
