using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Controls.Menu;
using NationalInstruments.InstrumentFramework.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// ViewModel of a markers collection.
	/// </summary>
public sealed class MarkerCollectionViewModel : BaseViewModel
	{
		/// <summary>
		/// One view model per marker in the model collection, in the same order, so a marker's
		/// position here is what ActiveMarker indexes with ActiveMarkerIndex.
		/// </summary>
		readonly List<MarkerViewModel> markers = new List<MarkerViewModel>();
		readonly IInstrumentViewModel instrumentViewModel;
		readonly IMarkerCollection markerCollection;
		bool showMarkerColumn;
		bool showSourceColumn;
		bool showMarkerModeColumn;
		bool showFrequencyColumn;
		bool showAmplitudeColumn;
		bool markersDisplayIsVisible;
		/// <summary>
		/// Set when a peak search command runs and cleared after the no-peak-found flag is handled,
		/// so a flag change with no pending search is ignored.
		/// </summary>
		PeakSearch? markersPeakSearchAction;

		/// <summary>
		/// Gets the ShellToggleButton to be associated with peakSearchSettingsToggle.
		/// </summary>
		public ShellToggleButton PeakSearchSettingsToggleButton { get; } = new ShellToggleButton();

		/// <summary>
		/// Gets the value associated with FrequencyLabel.
		/// </summary>
		public string FrequencyLabel { get; } = Strings.MarkerFrequency;

		/// <summary>
		/// Gets the value associated with LevelLabel.
		/// </summary>
		public string LevelLabel { get; } = Strings.MarkerLevel;
		
        /// <summary>
		/// Initializes a new instance of the <see cref="MarkerCollectionViewModel"/> class.
		/// </summary>
		/// <param name="instrumentViewModel">ViewModel of the instrument to which the markers are added.</param>
		/// <param name="markerCollection">Markers collection model.</param>
		/// <param name="contextMenuProvider">Context menu provider.</param>
		public MarkerCollectionViewModel(IInstrumentViewModel instrumentViewModel, IMarkerCollection markerCollection, IContextMenuProvider contextMenuProvider) 
		{
			// Runs before any field is assigned; it only touches the column and display flags,
			// which need no model.
			DefaultSetup();

			this.instrumentViewModel = instrumentViewModel;
			this.markerCollection = markerCollection;
			MarkersEnabled = markerCollection.MarkersEnabled.CreateBooleanViewModelAttribute(instrumentViewModel.Instrument);
			ActiveMarkerIndex = markerCollection.ActiveMarkerIndex.CreateIntegerViewModelAttribute(instrumentViewModel.Instrument);
			PeakSearchAction = markerCollection.PeakSearchAction.CreateEnumViewModelAttribute(instrumentViewModel.Instrument);

			// Seeds the display state from the model; later changes come through the action
			// registered on MarkersEnabled.
			MarkersDisplayIsVisible = MarkersEnabled.CurrentValue.Value;

			// Marker view models must exist before the commands and action lists are built,
			// because both iterate or index this list.
			foreach (Marker markerInCollection in markerCollection.Markers)
			{
				MarkerViewModel markerViewModel = new MarkerViewModel(instrumentViewModel, MarkersEnabled, ActiveMarkerIndex, markerInCollection);
				markers.Add(markerViewModel);
			}

			MarkerPeakSearchCommand = GetPeakSearchCommand(PeakSearch.HighestPeak);
			MarkerNextPeakCommand = GetPeakSearchCommand(PeakSearch.NextHighestPeak);
			MarkerNextPeakLeftCommand = GetPeakSearchCommand(PeakSearch.NextPeakLeft);
			MarkerNextPeakRightCommand = GetPeakSearchCommand(PeakSearch.NextPeakRight);

			// Registered after the commands are created, since the registered actions requery
			// command state.
			RegisterAttributeActionLists(instrumentViewModel);
			
			MarkersToolbarContextMenuService = new ContextMenuService((CreateContextMenuRoutedEventArgs contextMenuRoutedEvenArgs) => GetMarkersToolbarContextMenu(contextMenuProvider, contextMenuRoutedEvenArgs)); 
			MarkersTableContextMenuService = new ContextMenuService((CreateContextMenuRoutedEventArgs contextMenuRoutedEvenArgs) => GetMarkersTableContextMenu(contextMenuProvider, contextMenuRoutedEvenArgs));
		}

		#region Properties

		/// <summary>
		/// Gets the configurable marker view models that are enabled.
		/// </summary>
		public IEnumerable<IConfigurableMarkerViewModel> EnabledConfigurableMarkerViewModels => markers.Where(marker => marker.Enabled);

		/// <summary>
		/// Gets the configurable marker view models.
		/// </summary>
		public IEnumerable<IConfigurableMarkerViewModel> ConfigurableMarkerViewModels => markers;

		/// <summary>
		/// Gets graph marker view models.
		/// </summary>
		public IEnumerable<IGraphMarkerViewModel> GraphMarkerViewModels => markers;

		/// <summary>
		/// Gets a value indicating whether all view models are enabled.
		/// </summary>
		public bool AllMarkersEnabled => !markers.Any(marker => !marker.Enabled);

		/// <summary>
		/// Gets a context menu service for the markers toolbar.
		/// </summary>
		public ContextMenuService MarkersToolbarContextMenuService { get; }

		/// <summary>
		/// Gets a context menu service for the markers table.
		/// </summary>
		public ContextMenuService MarkersTableContextMenuService { get; }

		/// <summary>
		/// Gets or sets a value indicating whether to show the marker column within the markers table.
		/// </summary> 
		public bool ShowMarkerColumn
		{
			get { return showMarkerColumn; }
			set { this.SetBoundProperty(ref showMarkerColumn, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the source column within the markers table.
		/// </summary> 
		public bool ShowSourceColumn
		{
			get { return showSourceColumn; }
			set { this.SetBoundProperty(ref showSourceColumn, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the market mode column within the markers table.
		/// </summary> 
		public bool ShowMarkerModeColumn
		{
			get { return showMarkerModeColumn; }
			set { this.SetBoundProperty(ref showMarkerModeColumn, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the frequency column within the markers table.
		/// </summary> 
		public bool ShowFrequencyColumn
		{
			get { return showFrequencyColumn; }
			set { this.SetBoundProperty(ref showFrequencyColumn, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the amplitude column within the markers table.
		/// </summary> 
		public bool ShowAmplitudeColumn
		{
			get { return showAmplitudeColumn; }
			set { this.SetBoundProperty(ref showAmplitudeColumn, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether markers display is visible.
		/// </summary> 
		public bool MarkersDisplayIsVisible
		{
			get { return markersDisplayIsVisible; }
			set { this.SetBoundProperty(ref markersDisplayIsVisible, value); }
		}

		/// <summary>
		/// Gets or sets a delegate that is invoked when no peak is found and the no peak found action is Highest Peak.
		/// </summary> 
		public Action NoPeakFoundForHighestPeakAction { get; set; }

		/// <summary>
		/// Gets or sets a delegate that is invoked when no peak is found and the no peak found action is Next Higher.
		/// </summary> 
		public Action NoPeakFoundForNextHighestPeakAction { get; set; }

		/// <summary>
		/// Gets or sets a delegate that is invoked when no peak is found and the no peak found action is Next Peak Left.
		/// </summary> 
		public Action NoPeakFoundForNextPeakLeftAction { get; set; }

		/// <summary>
		/// Gets or sets a delegate that is invoked when no peak is found and the no peak found action is Next Peak Right.
		/// </summary> 
		public Action NoPeakFoundForNextPeakRightAction { get; set; }
		
		/// <summary>
		/// Gets the ICommand to be associated with MarkerPeakSearchCommand.
		/// </summary> 
		public ICommand MarkerPeakSearchCommand { get; }
		
		/// <summary>
		/// Gets the ICommand to be associated with MarkerNextPeakCommand.
		/// </summary> 
		public ICommand MarkerNextPeakCommand { get; }
		
		/// <summary>
		/// Gets the ICommand to be associated with MarkerNextPeakLeftCommand.
		/// </summary> 
		public ICommand MarkerNextPeakLeftCommand { get; }
		
		/// <summary>
		/// Gets the ICommand to be associated with MarkerNextPeakRightCommand.
		/// </summary> 
		public ICommand MarkerNextPeakRightCommand { get; }

		/// <summary>
		/// Gets the <see cref="IBooleanViewModelAttribute" /> for the markers status (i.e. whether the markers are being displayed).
		/// </summary>
		public IBooleanViewModelAttribute MarkersEnabled { get; }

		/// <summary>
		/// Gets the <see cref="IIntegerViewModelAttribute" /> for the index of the current active marker.
		/// </summary>
		public IIntegerViewModelAttribute ActiveMarkerIndex { get; }

		/// <summary>
		/// Gets the <see cref="IEnumViewModelAttribute" /> for the marker peak search action (i.e. the action being performed).
		/// </summary>
		public IEnumViewModelAttribute PeakSearchAction { get; }

		/// <summary>
		/// Gets the ConfigurableMarkerViewModel for <see cref="P:NationalInstruments.InstrumentFramework.MarkerCollectionViewModel.ActiveMarkerIndex" />.
		/// </summary>
		public IConfigurableMarkerViewModel ActiveMarker
		{
			// Throws if the active index falls outside the marker list; the index comes from the
			// model, not from this list.
			get => markers.ElementAt((int)ActiveMarkerIndex.CurrentValue);
			// Setting goes through the model attribute, so the getter reflects the change only
			// once the attribute updates.
			set => ActiveMarkerIndex.CurrentValue = value.Index;
		}

		#endregion

		/// <summary>
		/// Default setup of markers.
		/// </summary>
		public void DefaultSetup()
		{
			ShowMarkerColumn = true;
			ShowSourceColumn = true;
			ShowMarkerModeColumn = true;
			ShowFrequencyColumn = true;
			ShowAmplitudeColumn = true;
			// The display starts hidden; the constructor then overwrites this from MarkersEnabled.
			MarkersDisplayIsVisible = false;
		}

		/// <summary>
		/// The method to be called when the plot indices are updated.
		/// </summary>
		/// <param name="sender">The data source that raises the event.</param>
		/// <param name="sourceToIndices">The indices for each source.</param>
		public void OnPlotIndicesUpdated(object sender, Dictionary<string, int> sourceToIndices)
		{
			foreach (MarkerViewModel markerViewModel in markers)
			{
				markerViewModel.OnPlotIndicesUpdated(sourceToIndices);
			}
		}

		/// <summary>
		/// Adds a new marker with default settings.
		/// </summary> 
		public void AddMarker()
		{
			// First throws when every marker is already enabled; the Add Marker menu item is
			// disabled in that case through AllMarkersEnabled.
			MarkerViewModel firstNotEnabledMarker = markers.First(marker => !marker.Enabled);

			// When the chosen marker is already the active one, making it active again would
			// change nothing, so its mode is set directly instead.
			if (ActiveMarkerIndex.CurrentValue == firstNotEnabledMarker.Index)
			{
				firstNotEnabledMarker.SetMarkerMode(MarkerMode.Normal);
			}
			else
			{
				firstNotEnabledMarker.SetAsActiveMarker();
			}
		}

		/// <summary>
		/// Gets the markerViewModel from platform visual.
		/// </summary> 
		/// <param name="visual">The platform visual.</param>
		static MarkerViewModel GetMarkerViewModelFromPlatformVisual(PlatformVisual? visual)
		{
			// Walks up from the clicked element to its table cell, stopping at the markers table
			// itself, for clicks on elements whose context is not a marker.
			MarkerViewModel GetMarkerViewModelFromCell()
			{
				// Only reached when visual has a value, because a null visual gives a null data
				// context and returns early.
				DataGridCell cell = VisualTreeWalker.FindAncestorOfType<DataGridCell>(visual.Value, IsMarkersTable);
				return cell?.DataContext as MarkerViewModel;
			}

			object dataContext = visual?.AsFrameworkElement?.DataContext;
			// A click whose context is the table itself, not a row, yields no marker, so no Remove
			// Marker item is offered.
			if (dataContext == null || dataContext is MarkersTable)
			{
				return null;
			}
			return dataContext is MarkerViewModel ? dataContext as MarkerViewModel : GetMarkerViewModelFromCell();
		}

		/// <summary>
		/// Gets if the visual is a markers table.
		/// </summary>
		/// <param name="visual">The visual.</param>
		static bool IsMarkersTable(PlatformVisual visual)
		{
			return visual.DataContext is MarkersTable;
		}

		/// <summary>
		/// Gets the marker peak search command.
		/// </summary> 
		/// <param name="peakSearchAction">Marker peak search action.</param>
		ICommand GetPeakSearchCommand(PeakSearch peakSearchAction)
		{
			bool IsMarkerOn(object o)
			{
				// Reads the first model attribute behind the active marker's mode; a peak search
				// is possible only while that marker is on.
				IEnumAttribute<MarkerMode> markersMode = ((IEnumAttribute<MarkerMode>)ActiveMarker.Mode.GetModelAttributes().First());
				return markersMode.CurrentValue != MarkerMode.Off;
			}

			void SetPeakSearch(object o)
			{
				// Remembered here so that a later no-peak-found flag can be routed to the delegate
				// for this search kind.
				markersPeakSearchAction = peakSearchAction;
				// Writing the action to the model triggers the search; the enum name must match
				// the model's string value.
				PeakSearchAction.CurrentValueAsString = peakSearchAction.ToString();
			}

			return new RelayCommand(SetPeakSearch, IsMarkerOn);
		}

		/// <summary>
		/// Registers the attribute action lists.
		/// </summary> 
		/// <param name="instrumentViewModel">ViewModel of the instrument to which the markers are added.</param>
		void RegisterAttributeActionLists(IInstrumentViewModel instrumentViewModel) 
		{
			IViewModelAttributeActionList markerAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);

			foreach (MarkerViewModel markerViewModel in markers)
			{
				// A mode change alters which markers are enabled, so the enabled list is
				// re-announced.
				markerAttributeActionList.Add(
					markerViewModel.Mode, 
					() => EnabledConfigurableMarkerViewModels);

				// Mode changes also decide whether peak search commands can execute.
				markerAttributeActionList.Add(markerViewModel.Mode, CommandExtensions.InvalidateRequerySuggested);
			}

			markerAttributeActionList.Add(MarkersEnabled, () =>
			{
				MarkersDisplayIsVisible = MarkersEnabled.CurrentValue.Value;
			});

			// A new active index changes ActiveMarker and the CanExecute of the peak search
			// commands.
			markerAttributeActionList.Add(ActiveMarkerIndex, () => ActiveMarker);
			markerAttributeActionList.Add(ActiveMarkerIndex, CommandExtensions.InvalidateRequerySuggested);

			((IModelAttributeActionList)markerAttributeActionList).Add(markerCollection.NoPeakFoundFlag, ShowNoPeakFound);

			List<IViewModelAttributeActionList> markerAttributeActionLists = new List<IViewModelAttributeActionList>
			{
				markerAttributeActionList
			};

			markerAttributeActionLists.AddRange(MarkersEnabled.CreateViewModelAttributeActionLists());
			markerAttributeActionLists.AddRange(ActiveMarkerIndex.CreateViewModelAttributeActionLists());
			markerAttributeActionLists.AddRange(PeakSearchAction.CreateViewModelAttributeActionLists());

			foreach (IViewModelAttributeActionList actionList in markerAttributeActionLists)
			{
				instrumentViewModel.AddAttributeActionList(actionList);
			}
		}

		/// <summary>
		/// Shows no peak found option.
		/// </summary> 
		void ShowNoPeakFound()
		{
			// Flag changes with no search started from this view model, or after one was already
			// handled, are ignored.
			if (!markersPeakSearchAction.HasValue)
			{
				return;
			}

			switch (markersPeakSearchAction) 
			{
				case (PeakSearch.HighestPeak):
					NoPeakFoundForHighestPeakAction.InvokeIfNotNull();
					break;
				case PeakSearch.NextHighestPeak:
					NoPeakFoundForNextHighestPeakAction.InvokeIfNotNull();
					break;
				case PeakSearch.NextPeakLeft:
					NoPeakFoundForNextPeakLeftAction.InvokeIfNotNull();
					break;
				case PeakSearch.NextPeakRight:
					NoPeakFoundForNextPeakRightAction.InvokeIfNotNull();
					break;
			}

			// Cleared so that each search reports at most once.
			markersPeakSearchAction = null;
		}
		
		/// <summary>
		/// Gets menu items for the markers toolbar context menu.
		/// </summary> 
		/// <param name="contextMenuProvider">The <see cref="IContextMenuProvider"/> that provides the context menu items.</param>
		/// <param name="contextMenuRoutedEventArgs">The event args containing the source of the context menu.</param>
		IEnumerable<IMenuItem> GetMarkersToolbarContextMenu(IContextMenuProvider contextMenuProvider, CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs)
		{
			IEnumerable<IMenuItem> markersContextMenuItems = BuildMarkersContextMenu(contextMenuRoutedEventArgs, includeRemoveCommands: false);

			return MenuBuilder.MergeMenuLists(contextMenuProvider.GetContextMenuItems(), markersContextMenuItems);
		}

		/// <summary>
		/// Gets menu items for the markers table context menu.
		/// </summary> 
		/// <param name="contextMenuProvider">The <see cref="IContextMenuProvider"/> that provides the context menu items.</param>
		/// <param name="contextMenuRoutedEventArgs">The event args containing the source of the context menu.</param>
		IEnumerable<IMenuItem> GetMarkersTableContextMenu(IContextMenuProvider contextMenuProvider, CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs)
		{
			IEnumerable<IMenuItem> markersContextMenuItems = BuildMarkersContextMenu(contextMenuRoutedEventArgs, includeRemoveCommands: true);

			return MenuBuilder.MergeMenuLists(contextMenuProvider.GetContextMenuItems(), markersContextMenuItems);
		}

		/// <summary>
		/// Builds the markers context menu.
		/// </summary>
		/// <param name="contextMenuRoutedEventArgs">The event args containing the source of the marker control.</param>
		/// <param name="includeRemoveCommands">A value indicating whether to include remove commands.</param>
		IEnumerable<IMenuItem> BuildMarkersContextMenu(CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs, bool includeRemoveCommands)
		{
			MenuBuilder contextMenuBuilder = new MenuBuilder();

			BuildAddMarkerCommand(contextMenuBuilder);

			// Only the table offers removal, because a single marker to remove is found from the
			// clicked row.
			if (includeRemoveCommands)
			{
				BuildRemoveMarkerCommand(contextMenuRoutedEventArgs, contextMenuBuilder);

				BuildRemoveAllCommand(contextMenuBuilder);
			}

			// The separator closes the marker group before it is merged with the provider's items.
			contextMenuBuilder.AddMenu(MenuItemFactory.CreateSeparator(0.199));

			return contextMenuBuilder.MenuItems;
		}

		/// <summary>
		/// Builds the add marker command.
		/// </summary>
		/// <param name="contextMenuBuilder">The context menu builder.</param>
		void BuildAddMarkerCommand(IMenuBuilder contextMenuBuilder)
		{
			bool CanExecute(object o) => !AllMarkersEnabled;

			void AddMarkers(object executeParam) => AddMarker();

			RelayCommand addMarkesCommand = new RelayCommand(AddMarkers, CanExecute);
			contextMenuBuilder.AddMenu(MenuItemFactory.CreateMenuItem(addMarkesCommand, Strings.AddMarker, 0.1));
		}

		/// <summary>
		/// Builds the remove marker command.
		/// </summary>
		/// <param name="contextMenuRoutedEventArgs">The event args containing the source of the marker control.</param>
		/// <param name="contextMenuBuilder">The context menu builder.</param>
		void BuildRemoveMarkerCommand(CreateContextMenuRoutedEventArgs contextMenuRoutedEventArgs, IMenuBuilder contextMenuBuilder)
		{
			MarkerViewModel markerViewModel = GetMarkerViewModelFromPlatformVisual(contextMenuRoutedEventArgs.OriginalSource as PlatformVisual?);
			// No Remove Marker item is added when the click did not resolve to a marker.
			if (markerViewModel != null)
			{
				// Removing a marker turns it off; the view model stays in the list for reuse by
				// Add Marker.
				void ExecuteRemoveMarkers(object o) => markerViewModel.SetMarkerMode(MarkerMode.Off);

				RelayCommand removeMarkerCommand = new RelayCommand(ExecuteRemoveMarkers);
				contextMenuBuilder.AddMenu(MenuItemFactory.CreateMenuItem(removeMarkerCommand, Strings.RemoveMarker, 0.1));
			}
		}

		void BuildRemoveAllCommand(IMenuBuilder contextMenuBuilder)
		{
			// Disabled when no marker is enabled, since there would be nothing to remove.
			bool CanExecute(object o) => markers.Any(marker => marker.Enabled);

			void RemoveMarkers(object executeParam)
			{
				foreach (MarkerViewModel marker in markers)
				{
					marker.SetMarkerMode(MarkerMode.Off);
				}
			}

			RelayCommand removeAllMarkersCommand = new RelayCommand(RemoveMarkers, CanExecute);
			contextMenuBuilder.AddMenu(MenuItemFactory.CreateMenuItem(removeAllMarkersCommand, Strings.RemoveAllMarkers, 0.1));
		}
	}
}
