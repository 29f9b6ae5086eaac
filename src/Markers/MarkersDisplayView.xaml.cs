/*
 * Code-behind for the markers display view; it only loads its XAML content.
 */
using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework.Markers
{
	public partial class MarkersDisplayView : UserControl
	{
		public MarkersDisplayView()
		{
			InitializeComponent();
		}
	}
}
