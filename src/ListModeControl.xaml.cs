using System.Windows;
using System.Windows.Controls;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A class that represents a list mode control.
    /// </summary>
    public partial class ListModeControl : UserControl
    {
        /// <summary>
        /// Read once per process from the shared resources; every grid height here is a whole
        /// multiple of this row height.
        /// </summary>
        private static readonly double RowHeight = (double)InstrumentPanelsResources.Instance["DynamicDataGridRowHeight"];
        private const int TierOneRowsToShow = 4;
        private const int TierTwoRowsToShow = 7;
        private const double TierTwoTopMargin = 4;

        /// <summary>
        /// Initializes a new instance of ListModeControl.
        /// </summary>
        /// <param name="listModeControlViewModel">The list mode control data context.</param>
        /// <param name="forTierTwo">Indicates if the list mode control being created is for Tier Two or not.</param>
        public ListModeControl(ListModeControlViewModel listModeControlViewModel, bool forTierTwo)
        {
            DataContext = listModeControlViewModel;

            // The margin is set before InitializeComponent, on the control itself rather than on
            // the grid.
            if (forTierTwo)
            {
                // Childs control top margins for tier two are added.
                Margin = new Thickness(0, TierTwoTopMargin, 0, TierTwoTopMargin);
            }

            InitializeComponent();

            // Must run after InitializeComponent, because DynamicDataGrid is only assigned then.
            SetDynamicDataGridHeight(forTierTwo);
        }

        private void SetDynamicDataGridHeight(bool forTierTwo)
        {
            if (forTierTwo)
            {
                // Tier two grows between 4 and 7 rows; for example a row height of 20 gives 80 to
                // 140 units.
                DynamicDataGrid.MinHeight = TierOneRowsToShow * RowHeight;
                DynamicDataGrid.MaxHeight = TierTwoRowsToShow * RowHeight;
            }
            else
            {
                // Tier one is fixed at exactly four rows high.
                DynamicDataGrid.Height = TierOneRowsToShow * RowHeight;
            }
        }
    }
}
