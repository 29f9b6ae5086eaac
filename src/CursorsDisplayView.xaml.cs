using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interaction logic for TimeDomainCursorsDisplayView.xaml.
    /// </summary>
    public partial class TimeDomainCursorsDisplayView : UserControl
    {
        /// <summary>
        /// Width, in device-independent units, below which the cursor display switches to compact
        /// mode.
        /// </summary>
        private const double CursorDisplayWidthThreshold = 750;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeDomainCursorsDisplayView" /> class.
        /// </summary>
        public TimeDomainCursorsDisplayView()
        {
            InitializeComponent();
        }

        private void CursorDisplaySizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DataContext == null)
            {
                // This occurs when starting the app with the OneGraph preexisting configuration
                return;
            }

            // Recomputed on every size change, so compact mode follows resizing both ways.
            bool useCompactDisplay = ActualWidth < CursorDisplayWidthThreshold;

            // The cast throws InvalidCastException if the DataContext is anything other than a
            // TimeDomainCursorCollectionViewModel.
            var timeDomainCursorCollectionViewModel = (TimeDomainCursorCollectionViewModel)DataContext;
            timeDomainCursorCollectionViewModel.ShowCompactDisplay = useCompactDisplay;
        }
    }
}
