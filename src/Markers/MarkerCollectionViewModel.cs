/*
 * Presents a marker collection to the UI. The constructor wraps each model marker in a
 * MarkerViewModel that shares the collection-level MarkersEnabled and ActiveMarkerIndex
 * attributes. It then builds the peak-search commands and links attribute changes to property
 * notifications and command requery, through action lists registered on the instrument view model.
 * A peak-search command records the requested search locally and writes its name to the
 * PeakSearchAction attribute; when the model reports NoPeakFoundFlag, the recorded search decides
 * which no-peak callback runs. Toolbar and table context menus are built on each open by merging
 * provider items with add and remove marker entries.
 */
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Controls.Menu;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework.Markers
{
	public sealed class MarkerCollectionViewModel : BaseViewModel
	{
		#region Private member variables

		/// <summary>
		/// Kept so RegisterAttributeActionLists can subscribe to the model's NoPeakFoundFlag.
		/// </summary>
		private readonly IMarkerCollection _markerCollection;

		private bool _showMarkerColumn;
		private bool _showSourceColumn;
		private bool _showMarkerModeColumn;
		private bool _showFrequencyColumn;
		private bool _showAmplitudeColumn;
		private bool _markersDisplayIsVisible;

		/// <summary>
		/// Holds one view model per model marker, in the order of markerCollection.Markers; the
		/// three public marker enumerations below all expose this same list.
		/// </summary>
		private readonly List<MarkerViewModel> _markers = new List<MarkerViewModel>();
		/// <summary>
		/// Holds the search most recently started by a peak-search command. It is null when none is
		/// pending, so ShowNoPeakFound only reacts to searches begun through this view model.
		/// </summary>
		private PeakSearch? _markersPeakSearchAction;

		#endregion

		#region Public properties

		public ShellToggleButton PeakSearchSettingsToggleButton { get; } = new ShellToggleButton();

		public string FrequencyLabel { get; } = Resources.Strings.MarkerFrequency;

		public string LevelLabel { get; } = Resources.Strings.MarkerLevel;

		/// <summary>
		/// The filter is lazy, so each enumeration reflects the markers' current Enabled state.
		/// </summary>
		public IEnumerable<IConfigurableMarkerViewModel> EnabledConfigurableMarkerViewModels
		{
			get
			{
				return _markers.Where(marker => marker.Enabled);
			}
		}

		public IEnumerable<IConfigurableMarkerViewModel> ConfigurableMarkerViewModels
		{
			get
			{
				return _markers;
			}
		}

		public IEnumerable<IGraphMarkerViewModel> GraphMarkerViewModels
		{
			get
			{
				return _markers;
			}
		}

		public bool AllMarkersEnabled
		{
			get
			{
				return _markers.All(marker => marker.Enabled);
			}
		}

		public ContextMenuService MarkersToolbarContextMenuService { get; }

		public ContextMenuService MarkersTableContextMenuService { get; }
		
		public bool ShowMarkerColumn
		{
			get
			{
				return _showMarkerColumn;
			}
			set
			{
				SetBoundProperty(ref _showMarkerColumn, value);
			}
		}

		public bool ShowSourceColumn
		{
			get
			{
				return _showSourceColumn;
			}
			set
			{
				SetBoundProperty(ref _showSourceColumn, value);
			}
		}

		public bool ShowMarkerModeColumn
		{
			get
			{
				return _showMarkerModeColumn;
			}
			set
			{
				SetBoundProperty(ref _showMarkerModeColumn, value);
			}
		}

		public bool ShowFrequencyColumn
		{
			get
			{
				return _showFrequencyColumn;
			}
			set
			{
				SetBoundProperty(ref _showFrequencyColumn, value);
			}
		}

		public bool ShowAmplitudeColumn
		{
			get
			{
				return _showAmplitudeColumn;
			}
			set
			{
				SetBoundProperty(ref _showAmplitudeColumn, value);
			}
		}

		public bool MarkersDisplayIsVisible
		{
			get
			{
				return _markersDisplayIsVisible;
			}
			set
			{
				SetBoundProperty(ref _markersDisplayIsVisible, value);
			}
		}

		public Action NoPeakFoundForHighestPeakAction
		{
			get; set;
		}

		public Action NoPeakFoundForNextHighestPeakAction
		{
			get; set;
		}

		public Action NoPeakFoundForNextPeakLeftAction
		{
			get; set;
		}

		public Action NoPeakFoundForNextPeakRightAction
		{
			get; set;
		}

		public ICommand MarkerPeakSearchCommand { get; }

		public ICommand MarkerNextPeakCommand { get; }

		public ICommand MarkerNextPeakLeftCommand { get; }

		public ICommand MarkerNextPeakRightCommand { get; }

		public IBooleanViewModelAttribute MarkersEnabled { get; }

		public IIntegerViewModelAttribute ActiveMarkerIndex { get; }

		public IEnumViewModelAttribute PeakSearchAction { get; }

		/// <summary>
		/// The getter picks a marker by its list position using ActiveMarkerIndex, while the setter
		/// writes the marker's Index. The two agree only while each marker's Index equals its
		/// position in _markers, and an out-of-range index makes ElementAt throw.
		/// </summary>
		public IConfigurableMarkerViewModel ActiveMarker
		{
			get
			{
				return _markers.ElementAt((int)ActiveMarkerIndex.CurrentValue);
			}
			set
			{
				ActiveMarkerIndex.CurrentValue = value.Index;
			}
		}

		#endregion

		#region Constructor

		public MarkerCollectionViewModel(IInstrumentViewModel instrumentViewModel, IMarkerCollection markerCollection, IContextMenuProvider contextMenuProvider)
		{
			// Runs first so the column flags start true; MarkersDisplayIsVisible is overwritten
			// below from the MarkersEnabled attribute.
			DefaultSetup();

			_markerCollection = markerCollection;

			MarkersEnabled = markerCollection.MarkersEnabled.CreateBooleanViewModelAttribute(instrumentViewModel.Instrument);
			ActiveMarkerIndex = markerCollection.ActiveMarkerIndex.CreateIntegerViewModelAttribute(instrumentViewModel.Instrument);
			PeakSearchAction = markerCollection.PeakSearchAction.CreateEnumViewModelAttribute(instrumentViewModel.Instrument);

			MarkersDisplayIsVisible = MarkersEnabled.CurrentValue.Value;
			// Every marker gets the same MarkersEnabled and ActiveMarkerIndex view-model
			// attributes, so each one sees collection-wide enable and active-marker changes.
			foreach (IMarker marker in markerCollection.Markers)
			{
				MarkerViewModel markerViewModel = new MarkerViewModel(instrumentViewModel, MarkersEnabled, ActiveMarkerIndex, marker);
				_markers.Add(markerViewModel);
			}

			MarkerPeakSearchCommand = GetPeakSearchCommand(PeakSearch.HighestPeak);
			MarkerNextPeakCommand = GetPeakSearchCommand(PeakSearch.NextHighestPeak);
			MarkerNextPeakLeftCommand = GetPeakSearchCommand(PeakSearch.NextPeakLeft);
			MarkerNextPeakRightCommand = GetPeakSearchCommand(PeakSearch.NextPeakRight);

			// Must come after the marker loop, because it registers entries for each marker in
			// _markers.
			RegisterAttributeActionLists(instrumentViewModel);

			// The menus come from a callback on each open rather than being built once, so enabled
			// states and the clicked marker are current.
			MarkersToolbarContextMenuService = new ContextMenuService(contextMenuRoutedEvenArgs => GetMarkersToolbarContextMenu(contextMenuProvider, contextMenuRoutedEvenArgs));
			MarkersTableContextMenuService = new ContextMenuService(contextMenuRoutedEvenArgs => GetMarkersTableContextMenu(contextMenuProvider, contextMenuRoutedEvenArgs));
		}

		#endregion

		#region Public methods

		public void DefaultSetup()
		{
			ShowMarkerColumn = true;
			ShowSourceColumn = true;
			ShowMarkerModeColumn = true;
			ShowFrequencyColumn = true;
			ShowAmplitudeColumn = true;
			MarkersDisplayIsVisible = false;
		}

		/// <summary>
		/// Forwards the source-to-plot-index map to every marker; the (sender, args) signature lets
		/// it be attached directly as an event handler.
		/// </summary>
		public void OnPlotIndicesUpdated(object sender, Dictionary<string, int> sourceToIndices)
		{
			foreach (MarkerViewModel markerViewModel in _markers)
			{
				markerViewModel.OnPlotIndicesUpdated(sourceToIndices);
			}
		}

		/// <summary>
		/// Reuses the first disabled marker in list order, and throws if every marker is enabled;
		/// the Add Marker menu command is disabled while AllMarkersEnabled holds. Example: with
		/// markers 0 and 1 enabled and ActiveMarkerIndex 2, marker 2 is chosen and, being already
		/// active, only has its mode set to Normal. With ActiveMarkerIndex 0, marker 2 is instead
		/// passed to SetAsActiveMarker.
		/// </summary>
		public void AddMarker()
		{
			MarkerViewModel marker = _markers.First(marker => !marker.Enabled);
			if (ActiveMarkerIndex.CurrentValue == marker.Index)
			{
				marker.SetMarkerMode(Mode.Normal);
			}
			else
			{
				marker.SetAsActiveMarker();
			}
		}

		#endregion

		#region Private methods

		#region Context menu

		/// <summary>
		/// Resolves the marker under a right-click. It returns null for no data context or for the
		/// table's own empty area, the visual's own MarkerViewModel when it has one, and otherwise
		/// the data context of the enclosing DataGridCell. A null visual gives a null dataContext
		/// and returns early, so visual.Value below is reached only when a value is present.
		/// </summary>
		private static MarkerViewModel? GetMarkerViewModelFromPlatformVisual(PlatformVisual? visual)
		{
			object? dataContext = visual?.AsFrameworkElement?.DataContext;

			// Clicking on the empty space below the markers renders the marker table's [markers items source] as the original source
			if (dataContext is null || dataContext is MarkersTable)
			{
				return null;
			}

			// Not an ancestor of data grid
			if (dataContext is MarkerViewModel markerViewModel)
			{
				return markerViewModel;
			}

			// Managed Marker data context from right clicking in the DataGrid
			DataGridCell? dataGridCell = visual.Value.FindAncestorOfType<DataGridCell>(IsMarkersTable);
			return dataGridCell?.DataContext as MarkerViewModel;
		}

		/// <summary>
		/// Predicate passed to FindAncestorOfType; it is true for a visual whose DataContext is a
		/// MarkersTable.
		/// </summary>
		private static bool IsMarkersTable(PlatformVisual visual)
		{
			return visual.DataContext is MarkersTable;
		}

		/// <summary>
		/// The toolbar menu gets provider items plus Add Marker only, since there is no clicked row
		/// to remove.
		/// </summary>
		private IEnumerable<IMenuItem> GetMarkersToolbarContextMenu(IContextMenuProvider contextMenuProvider, CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs)
		{
			return MenuBuilder.MergeMenuLists(contextMenuProvider.GetContextMenuItems(), BuildMarkersContextMenu(contextMenuRoutedEventArgs, includeRemoveCommands: false));
		}

		private IEnumerable<IMenuItem> GetMarkersTableContextMenu(IContextMenuProvider contextMenuProvider, CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs)
		{
			return MenuBuilder.MergeMenuLists(contextMenuProvider.GetContextMenuItems(), BuildMarkersContextMenu(contextMenuRoutedEventArgs, includeRemoveCommands: true));
		}

		/// <summary>
		/// Add Marker is always added. Remove Marker appears only when the click resolves to a
		/// marker, and Remove All only when includeRemoveCommands is true. The marker items use
		/// group 0.1 and the closing separator uses group 0.199.
		/// </summary>
		private IEnumerable<IMenuItem> BuildMarkersContextMenu(CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs, bool includeRemoveCommands)
		{
			var markerMenuBuilder = new MenuBuilder();

			BuildAddMarkerCommand(markerMenuBuilder);
			if (includeRemoveCommands)
			{
				BuildRemoveMarkerCommand(contextMenuRoutedEventArgs, markerMenuBuilder);
				BuildRemoveAllCommand(markerMenuBuilder);
			}

			markerMenuBuilder.AddMenu(MenuItemFactory.CreateSeparator(@group: 0.199));

			return markerMenuBuilder.MenuItems;
		}

		private void BuildAddMarkerCommand(IMenuBuilder contextMenuBuilder)
		{
			// The command is disabled while every marker is enabled, which keeps AddMarker from
			// finding no free marker.
			var addMarkerMenuCommand = new RelayCommand(executeParam =>
			{
				AddMarker();
			},
			o =>
			{
				return !AllMarkersEnabled;
			});

			contextMenuBuilder.AddMenu(MenuItemFactory.CreateMenuItem(addMarkerMenuCommand, Resources.Strings.AddMarker, @group: 0.1));
		}

		/// <summary>
		/// Removing a marker means setting its mode to Off. The command captures the marker
		/// resolved when the menu was built, not one resolved when it is clicked.
		/// </summary>
		private void BuildRemoveMarkerCommand(CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs, IMenuBuilder contextMenuBuilder)
		{
			var visual = contextMenuRoutedEventArgs.OriginalSource as PlatformVisual?;
			MarkerViewModel? markerViewModel = GetMarkerViewModelFromPlatformVisual(visual);
			if (markerViewModel != null)
			{
				var removeMarkerMenuCommand = new RelayCommand(o =>
				{
					markerViewModel.SetMarkerMode(Mode.Off);
				});

				contextMenuBuilder.AddMenu(MenuItemFactory.CreateMenuItem(removeMarkerMenuCommand, Resources.Strings.RemoveMarker, @group: 0.1));
			}
		}

		/// <summary>
		/// Turns every marker off; the command is enabled only while at least one marker is
		/// enabled.
		/// </summary>
		private void BuildRemoveAllCommand(IMenuBuilder contextMenuBuilder)
		{
			var removeAllMenuCommand = new RelayCommand(executeParam =>
			{
				foreach (MarkerViewModel markerViewModel in _markers)
				{
					markerViewModel.SetMarkerMode(Mode.Off);
				}
			},
			o =>
			{
				return _markers.Any(marker => marker.Enabled);
			});

			contextMenuBuilder.AddMenu(MenuItemFactory.CreateMenuItem(removeAllMenuCommand, Resources.Strings.RemoveAllMarkers, @group: 0.1));
		}

		#endregion

		/// <summary>
		/// Executing the command stores the requested search for ShowNoPeakFound, then writes its
		/// enum name to PeakSearchAction. The command can run only while the active marker's first
		/// model mode attribute is not Off. That check is re-evaluated through the requery entries
		/// in RegisterAttributeActionLists whenever a marker mode or the active index changes.
		/// </summary>
		private ICommand GetPeakSearchCommand(PeakSearch peakSearchAction)
		{
			return new RelayCommand(o =>
			{
				_markersPeakSearchAction = peakSearchAction;
				PeakSearchAction.CurrentValueAsString = peakSearchAction.ToString();
			},
			o =>
			{
				var modeAttribute = (IEnumAttribute<Mode>)ActiveMarker.Mode.GetModelAttributes().First();
				return modeAttribute.CurrentValue != Mode.Off;
			});
		}

		/// <summary>
		/// Builds one action list created with NotifyPropertyChanged. It holds per-marker Mode
		/// entries, MarkersEnabled driving MarkersDisplayIsVisible, ActiveMarkerIndex entries for
		/// ActiveMarker and for command requery, and the model's NoPeakFoundFlag. NoPeakFoundFlag
		/// is a model attribute, so it is added through the IModelAttributeActionList interface.
		/// The three view-model attributes' own action lists are appended, and all of them go to
		/// the instrument view model.
		/// </summary>
		private void RegisterAttributeActionLists(IInstrumentViewModel instrumentViewModel)
		{
			IViewModelAttributeActionList markersViewModelAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
			foreach (MarkerViewModel marker in _markers)
			{
				markersViewModelAttributeActionList.Add(marker.Mode, () => EnabledConfigurableMarkerViewModels);
				markersViewModelAttributeActionList.Add(marker.Mode, CommandExtensions.InvalidateRequerySuggested);
			}
			markersViewModelAttributeActionList.Add(MarkersEnabled, () => { MarkersDisplayIsVisible = MarkersEnabled.CurrentValue.Value; });
			markersViewModelAttributeActionList.Add(ActiveMarkerIndex, () => ActiveMarker);
			markersViewModelAttributeActionList.Add(ActiveMarkerIndex, CommandExtensions.InvalidateRequerySuggested);
			((IModelAttributeActionList)markersViewModelAttributeActionList).Add(_markerCollection.NoPeakFoundFlag, ShowNoPeakFound);

			var attributeActionLists = new List<IViewModelAttributeActionList>() { markersViewModelAttributeActionList };
			attributeActionLists.AddRange(MarkersEnabled.CreateViewModelAttributeActionLists());
			attributeActionLists.AddRange(ActiveMarkerIndex.CreateViewModelAttributeActionLists());
			attributeActionLists.AddRange(PeakSearchAction.CreateViewModelAttributeActionLists());

			foreach (IViewModelAttributeActionList attributeActionList in attributeActionLists)
			{
				instrumentViewModel.AddAttributeActionList(attributeActionList);
			}
		}
		
		/// <summary>
		/// Calls the no-peak callback that matches the last search started here, then clears the
		/// stored search so a later flag change without a new command does nothing. Example: after
		/// MarkerNextPeakLeftCommand runs, a NoPeakFoundFlag notification calls
		/// NoPeakFoundForNextPeakLeftAction once, and a repeat notification is ignored. Callbacks
		/// that were never set are skipped.
		/// </summary>
		private void ShowNoPeakFound()
		{
			if (_markersPeakSearchAction != null)
			{
				switch (_markersPeakSearchAction)
				{
					case PeakSearch.HighestPeak:
						DelegateHelpers.InvokeIfNotNull(NoPeakFoundForHighestPeakAction);
						break;

					case PeakSearch.NextHighestPeak:
						DelegateHelpers.InvokeIfNotNull(NoPeakFoundForNextHighestPeakAction);
						break;

					case PeakSearch.NextPeakLeft:
						DelegateHelpers.InvokeIfNotNull(NoPeakFoundForNextPeakLeftAction);
						break;

					case PeakSearch.NextPeakRight:
						DelegateHelpers.InvokeIfNotNull(NoPeakFoundForNextPeakRightAction);
						break;
				}

				_markersPeakSearchAction = null;
			}
		}

		#endregion
	}
}
