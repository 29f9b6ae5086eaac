namespace NationalInstruments.InstrumentFramework;

/// <summary>
/// Interaction logic for PinSelectionHeaderView.xaml
/// </summary>
public partial class PinSelectionHeaderView
{
    /// <summary>
    /// Constructs the PinSelectionHeaderView.
    /// </summary>
    public PinSelectionHeaderView()
    {
        // Loads the XAML content: the button that opens the pin selection dialog, bound to a PinSelectionHeaderViewModel as the data context.
        InitializeComponent();
    }
}
