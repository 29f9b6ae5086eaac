using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interaction logic for CursorsToolbarHeader.xaml.
    /// </summary>
    public partial class TimeDomainCursorsToolbarHeader : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeDomainCursorsToolbarHeader"/> class.
        /// </summary>
        public TimeDomainCursorsToolbarHeader()
        {
            // All content is defined in the XAML; nothing is set up here.
            InitializeComponent();
        }
    }
}
