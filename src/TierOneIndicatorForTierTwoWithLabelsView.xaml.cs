using NationalInstruments.Shell;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Visual representation of an indicator with configuration settings including attribute labels.
    /// </summary>
    public partial class TierOneIndicatorForTierTwoWithLabelsView : UserControl
    {
        /// <summary>
        /// visual representation of an indicator with configuration settings including attribute labels.
        /// </summary>
        /// <param name="tierOneIndicatorForTierTwoWithLabelsViewModel">View model of the indicator including attribute labels.</param>
        public TierOneIndicatorForTierTwoWithLabelsView(TierOneIndicatorForTierTwoWithLabelsViewModel tierOneIndicatorForTierTwoWithLabelsViewModel)
        {
            InitializeComponent();
            // The data context must be the labels view model, because unregistering casts it back
            // to that type.
            DataContext = tierOneIndicatorForTierTwoWithLabelsViewModel;
        }

        /// <summary>
        /// Called to remove attributes used to monitor tier one settings.
        /// </summary>
        public void UnregisterAttributeNotificationLists()
        {
            ((TierOneIndicatorForTierTwoWithLabelsViewModel)DataContext).UnregisterAttributeNotificationLists();
        }
    }
}
