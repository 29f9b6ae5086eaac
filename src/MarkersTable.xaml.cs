using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Interaction logic for MarkersTable.xaml
	/// </summary>
	public partial class MarkersTable : UserControl
	{
		/// <summary>
		/// Identifies the <see cref="P:NationalInstruments.InstrumentFramework.MarkersTable.MarkersItemsSource" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty MarkersItemsSourceProperty = DependencyProperty.Register(nameof(MarkersItemsSource), typeof(IEnumerable<MarkerViewModel>), typeof(MarkersTable), new PropertyMetadata(new List<MarkerViewModel>()));

		/// <summary>
		/// Identifies the <see cref="P:NationalInstruments.InstrumentFramework.MarkersTable.ShowMarkerColumn" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMarkerColumnProperty = DependencyProperty.Register(nameof(ShowMarkerColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());

		/// <summary>
		/// Identifies the <see cref="P:NationalInstruments.InstrumentFramework.MarkersTable.ShowSourceColumn" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowSourceColumnProperty = DependencyProperty.Register(nameof(ShowSourceColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());

		/// <summary>
		/// Identifies the <see cref="P:NationalInstruments.InstrumentFramework.MarkersTable.ShowMarkerModeColumn" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMarkerModeColumnProperty = DependencyProperty.Register(nameof(ShowMarkerModeColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());

		/// <summary>
		/// Identifies the <see cref="P:NationalInstruments.InstrumentFramework.MarkersTable.ShowFrequencyColumn" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowFrequencyColumnProperty = DependencyProperty.Register(nameof(ShowFrequencyColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());

		/// <summary>
		/// Identifies the <see cref="P:NationalInstruments.InstrumentFramework.MarkersTable.ShowAmplitudeColumn" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowAmplitudeColumnProperty = DependencyProperty.Register(nameof(ShowAmplitudeColumn), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());

		/// <summary>
		/// Identifies the <see cref="P:NationalInstruments.InstrumentFramework.MarkersTable.TableOptionsPlacementTarget" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TableOptionsPlacementTargetProperty = DependencyProperty.Register(nameof(TableOptionsPlacementTarget), typeof(ICommandSource), typeof(MarkersTable), new UIPropertyMetadata(null, OnTableOptionsPlacementTargetChanged));

		/// <summary>
		/// Identifies the <see cref="MarkersTable.ShowTableOptions" /> dependency property.
		/// </summary>
		static readonly DependencyProperty ShowTableOptionsProperty = DependencyProperty.Register(nameof(ShowTableOptions), typeof(bool), typeof(MarkersTable), GetDefaultMetadata());

		/// <summary>
		/// Initializes a new instance of the <see cref="MarkersTable" /> class.
		/// </summary>
		public MarkersTable()
		{
			// Sets a per-instance list, because the list in the metadata default is one object
			// shared by every table.
			SetValue(MarkersItemsSourceProperty, new List<MarkerViewModel>());

			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the markers items source.
		/// </summary> 
		public IEnumerable<MarkerViewModel> MarkersItemsSource
		{
			get => (IEnumerable<MarkerViewModel>)GetValue(MarkersItemsSourceProperty);
			set => SetValue(MarkersItemsSourceProperty, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the markers column.
		/// </summary>
		public bool ShowMarkerColumn
		{
			get => (bool) GetValue(ShowMarkerColumnProperty);
			set => SetValue(ShowMarkerColumnProperty, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the source column.
		/// </summary>
		public bool ShowSourceColumn
		{
			get => (bool) GetValue(ShowSourceColumnProperty);
			set => SetValue(ShowSourceColumnProperty, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the marker mode column.
		/// </summary>
		public bool ShowMarkerModeColumn
		{
			get => (bool) GetValue(ShowMarkerModeColumnProperty);
			set => SetValue(ShowMarkerModeColumnProperty, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the marker frequency column.
		/// </summary>
		public bool ShowFrequencyColumn
		{
			get => (bool) GetValue(ShowFrequencyColumnProperty);
			set => SetValue(ShowFrequencyColumnProperty, value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the marker amplitude column.
		/// </summary>
		public bool ShowAmplitudeColumn
		{
			get => (bool) GetValue(ShowAmplitudeColumnProperty);
			set => SetValue(ShowAmplitudeColumnProperty, value);
		}

		/// <summary>
		/// Gets or sets the table options placement target.
		/// </summary>
		public ICommandSource TableOptionsPlacementTarget
		{
			get => (ICommandSource) GetValue(TableOptionsPlacementTargetProperty);
			set => SetValue(TableOptionsPlacementTargetProperty, value);
		}

		/// <summary>
		/// Private flag set by the placement target's command to open the options popup.
		/// </summary>
		bool ShowTableOptions
		{
			get => (bool) GetValue(ShowTableOptionsProperty);
			set => SetValue(ShowTableOptionsProperty, value);
		}

		/// <summary>
		/// Called when the table options placement target changes.
		/// </summary>
		/// <param name="dependencyObject">The dependency object that owns the property that changed.</param>
		/// <param name="eventArgs">The event arguments.</param>
		static void OnTableOptionsPlacementTargetChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
		{
			// Only button targets are wired; any other ICommandSource value is stored but does
			// nothing.
			if (eventArgs.NewValue is ButtonBase)
			{
				MarkersTable table = (MarkersTable) dependencyObject;

				ButtonBase tableOptionsPlacementTarget = (ButtonBase) eventArgs.NewValue;
				// The command only opens the options; closing is left to the popup and to the
				// toggle binding below.
				tableOptionsPlacementTarget.Command = new RelayCommand(o => table.ShowTableOptions = true);

				if (tableOptionsPlacementTarget is ToggleButton toggleButton)
				{
					// For a toggle button the popup opens and closes with IsChecked, so the button
					// and the popup stay in step.
					Binding isCheckedBinding = new Binding { Path = new PropertyPath(ToggleButton.IsCheckedProperty), Source = toggleButton };
					table.TableOptionsPopup.SetBinding(Popup.IsOpenProperty, isCheckedBinding);

					Binding isPopupOpenBinding = new Binding
					{
						Path = new PropertyPath(Popup.IsOpenProperty), 
						Source = table.TableOptionsPopup, 
						Mode = BindingMode.OneWay, 
						Converter = new BooleanToNotBooleanConverter()
					};

					// While the popup is open the button ignores hits. A click outside closes the
					// popup, and the same click cannot then reopen it through the button.
					toggleButton.SetBinding(IsHitTestVisibleProperty, isPopupOpenBinding);
				}
			}
		}

		/// <summary>
		/// Gets the default metadata for the bool dependency properties.
		/// </summary>
		static FrameworkPropertyMetadata GetDefaultMetadata()
		{
			// Every bool property defaults to false and binds two-way, so the view model's column
			// flags follow changes made in the table.
			return new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault);
		}
	}
}
