/*
 * A table control that lists marker view models. Its dependency properties hold the item source
 * and one visibility flag per column, and it hands its options popup to the TableWithOptions base.
 */
using NationalInstruments.Controls;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Controls.Menu;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework.Markers
{
	public partial class MarkersTable : TableWithOptions
	{
		#region Public properties

		/// <summary>
		/// The default List in this metadata is one instance shared by every MarkersTable, which is
		/// why the constructor gives each table its own list.
		/// </summary>
		public static readonly DependencyProperty MarkersItemsSourceProperty = DependencyProperty.Register(nameof(MarkersItemsSource), typeof(IEnumerable<MarkerViewModel>), typeof(MarkersTable), new PropertyMetadata(new List<MarkerViewModel>()));
		/// <summary>
		/// The column flags default to false and bind two-way by default, so a change made on the
		/// table flows back to a bound source, such as a view model's column flag, without an
		/// explicit two-way mode.
		/// </summary>
		public static readonly DependencyProperty ShowMarkerColumnProperty = DependencyProperty.Register(nameof(ShowMarkerColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());
		public static readonly DependencyProperty ShowSourceColumnProperty = DependencyProperty.Register(nameof(ShowSourceColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());
		public static readonly DependencyProperty ShowMarkerModeColumnProperty = DependencyProperty.Register(nameof(ShowMarkerModeColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());
		public static readonly DependencyProperty ShowFrequencyColumnProperty = DependencyProperty.Register(nameof(ShowFrequencyColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());
		public static readonly DependencyProperty ShowAmplitudeColumnProperty = DependencyProperty.Register(nameof(ShowAmplitudeColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());

		public IEnumerable<MarkerViewModel>? MarkersItemsSource
		{
			get { return (IEnumerable<MarkerViewModel>?)GetValue(MarkersItemsSourceProperty); }
			set { SetValue(MarkersItemsSourceProperty, value); }
		}

		public bool ShowMarkerColumn
		{
			get { return (bool)GetValue(ShowMarkerColumnProperty); }
			set { SetValue(ShowMarkerColumnProperty, value); }
		}

		public bool ShowSourceColumn
		{
			get { return (bool)GetValue(ShowSourceColumnProperty); }
			set { SetValue(ShowSourceColumnProperty, value); }
		}

		public bool ShowMarkerModeColumn
		{
			get { return (bool)GetValue(ShowMarkerModeColumnProperty); }
			set { SetValue(ShowMarkerModeColumnProperty, value); }
		}

		public bool ShowFrequencyColumn
		{
			get { return (bool)GetValue(ShowFrequencyColumnProperty); }
			set { SetValue(ShowFrequencyColumnProperty, value); }
		}

		public bool ShowAmplitudeColumn
		{
			get { return (bool)GetValue(ShowAmplitudeColumnProperty); }
			set { SetValue(ShowAmplitudeColumnProperty, value); }
		}

		#endregion

		#region Public methods

		public MarkersTable()
		{
			// Replaces the shared metadata default with a list for this instance only; this
			// happens before InitializeComponent, so the value is in place when the XAML content
			// is created.
			SetValue(MarkersItemsSourceProperty, new List<MarkerViewModel>());
			InitializeComponent();
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Supplies the TableOptionsPopup defined in XAML to the base class.
		/// </summary>
		protected override Popup? GetPopup()
		{
			return TableOptionsPopup;
		}

		#endregion

		/// <summary>
		/// Default for all five column flags: false, with two-way binding.
		/// </summary>
		private static FrameworkPropertyMetadata GetDefaultMetadata()
		{
			return new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault);
		}
	}
}
