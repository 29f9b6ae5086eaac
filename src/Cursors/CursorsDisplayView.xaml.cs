/*
 * Sets compact mode on the bound CursorCollectionViewModel whenever the control's width changes,
 * using a fixed width threshold.
 */
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework.Cursors
{
    /// <summary>
    /// Cursor display view.
    /// </summary>
    public partial class CursorsDisplayView : UserControl
    {
        /// <summary>
        /// Widths strictly below this give compact display: 700 is compact, 750 is not.
        /// </summary>
        private const double CursorDisplayWidthThreshold = 750;

        /// <summary>
        /// Create new instance of the CursorsDisplayView class.
        /// </summary>
        public CursorsDisplayView()
        {
            InitializeComponent();
        }

        private void CursorDisplaySizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes can arrive before any view model is bound.
            if (DataContext is null)
            {
                return;
            }

            // The DataContext is cast directly, so a non-null one must be a
            // CursorCollectionViewModel.
            var compactDisplay = ActualWidth < CursorDisplayWidthThreshold;
            ((CursorCollectionViewModel)DataContext).ShowCompactDisplay = compactDisplay;
        }
    }
}
