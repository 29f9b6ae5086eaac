using System.Windows.Controls;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Displays a control for IFilePathAttribute.
    /// </summary>
    public partial class FilePathView: UserControl
    {
        /// <summary>
        ///Initializes a new instance of the <see cref="NationalInstruments.InstrumentFramework.FilePathView"/> class.
        /// </summary>
        /// <param name="viewModel">The view model for this view.</param>
        /// <param name="forTierTwo">True, if this is being hosted in Tier 2; otherwise False</param>
        public FilePathView(FilePathViewModel viewModel, bool forTierTwo)
        {
            InitializeComponent();
            IsHostedInTierTwo = forTierTwo;
            DataContext = viewModel;
            if (forTierTwo)
            {
                // In Tier 2 the row height is taken from a shared resource, so this lookup needs
                // that resource key to exist.
                Height = (double)InstrumentPanelsResources.Instance[@"TierTwoRowMaxHeight"];
            }
        }

        /// <summary>
        /// Gets a value indicating if this file path view instance is hosted in Tier 2
        /// </summary>
        public bool IsHostedInTierTwo { get; }
    }
}
