using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Interaction logic for MarkersDisplayView.xaml.
	/// </summary>
	public partial class MarkersDisplayView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MarkersDisplayView"/> class.
		/// </summary>
		public MarkersDisplayView()
		{
			// Loads the view defined in the XAML markup.
			InitializeComponent();
		}
	}
}
