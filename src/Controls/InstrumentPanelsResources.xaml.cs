using System.Windows;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The shared resources of the instrument panels: sizes, brushes and styles, by key.
    /// </summary>
    public partial class InstrumentPanelsResources : ResourceDictionary
    {
        private InstrumentPanelsResources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The one instance of the resources.
        /// </summary>
        public static InstrumentPanelsResources Instance { get; } = new InstrumentPanelsResources();
    }
}
