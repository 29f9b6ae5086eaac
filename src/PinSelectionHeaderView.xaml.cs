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
        // Loads the XAML content; the markup itself defines no children.
        InitializeComponent();
    }
}
