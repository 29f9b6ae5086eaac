using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework.Cursors
{
    /// <summary>
    /// Cursor toolbar header user control object.
    /// </summary>
    public partial class ToolbarHeader : UserControl
    {
        /// <summary>
        /// Create new instance of ToolbarHeader class.
        /// </summary>
        public ToolbarHeader()
        {
            // This loads the XAML-defined layout and has to run before any named elements are
            // used.
            InitializeComponent();
        }
    }
}
