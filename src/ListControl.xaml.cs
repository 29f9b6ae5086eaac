/*
 * Sizes a list's data grid in whole rows, with the row height read once from shared resources.
 */
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interaction logic for ListControl.xaml
    /// </summary>
    public partial class ListControl : UserControl
    {
        private static readonly double _rowHeight;
        private const int TierOneRowsToShow = 4;
        private const int TierTwoRowsToShow = 7;
        static ListControl()
        {
            // Unboxing to double throws if the resource is missing or is not stored as a double.
            _rowHeight = (double) InstrumentPanelsResources.Instance["DynamicDataGridRowHeight"];
        }
        public ListControl(ListControlViewModel listControlViewModel, bool forTierTwo)
        {
            DataContext = listControlViewModel;
            if (forTierTwo) Margin = new Thickness(0, 4, 0, 4);
            InitializeComponent();
            // Tier-two grids may grow from four to seven rows; for example, a 20-unit row gives a
            // range of 80 to 140. Other grids stay fixed at four rows.
            SetDynamicDataGridHeight(forTierTwo);
        }

        private void SetDynamicDataGridHeight(bool forTierTwo)
        {
            if (forTierTwo)
            {
                DynamicDataGrid.MinHeight = TierOneRowsToShow * _rowHeight;
                DynamicDataGrid.MaxHeight = TierTwoRowsToShow * _rowHeight;
            }
            else
            {
                DynamicDataGrid.Height = TierOneRowsToShow * _rowHeight;
            }
        }
    }
}
