using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Interaction logic for AveragingControlView.xaml
	/// </summary>
	public partial class AveragingControlView : UserControl
	{
		/// <summary>
		/// Constructs an instance of <see cref="AveragingControlView"/>.
		/// </summary>
		/// <param name="averagingControlViewModel">The averaging control view model.</param>
		public AveragingControlView(IAveragingControlViewModel averagingControlViewModel)
		{
			// InitializeComponent runs before DataContext is set, so bindings declared in the XAML
			// resolve against the view model as soon as it is assigned.
			InitializeComponent();
			// The view model is used as passed; a null argument leaves the view without a data
			// context.
			DataContext = averagingControlViewModel;
		}
	}
}
