/*
 * Exposes one marker to the graph and settings UI: it wraps the marker's source, mode, frequency
 * and level as view-model attributes. From these it derives the color, visibility, active state,
 * position and the plot to snap to. The markers-enabled flag and the active-marker index are
 * passed in, so changing them can affect every marker that shares them.
 * RegisterAttributeActionLists ties each underlying attribute to the properties that depend on it,
 * so the UI is told to re-read them whenever that attribute changes. The source-to-plot map
 * arrives separately through OnPlotIndicesUpdated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using NationalInstruments;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Debug;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a view model for a marker.
    /// </summary>
    public sealed class MarkerViewModel : BaseViewModel, IConfigurableMarkerViewModel, IGraphMarkerViewModel
    {
        private readonly IMarker marker;
        private readonly IInstrumentViewModel instrumentViewModel;
        private readonly IBooleanViewModelAttribute markersEnabled;
        private readonly IIntegerViewModelAttribute activeMarkerIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">The parent instrument view model.</param>
        /// <param name="markersEnabled">The instrument-wide markers enabled state.</param>
        /// <param name="activeMarkerIndex">The index of the active marker.</param>
        /// <param name="marker">The marker to be viewed.</param>
        [SuppressMessage("Microsoft.MicrosoftCodeAnalysisCorrectness", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "doesn't apply - model passed by reference")]
        public MarkerViewModel(IInstrumentViewModel instrumentViewModel, IBooleanViewModelAttribute markersEnabled, IIntegerViewModelAttribute activeMarkerIndex, IMarker marker)
        {
            this.marker = marker;
            this.markersEnabled = markersEnabled;
            this.activeMarkerIndex = activeMarkerIndex;
            this.instrumentViewModel = instrumentViewModel;

            Source = marker.Source.CreateKeyedEnumViewModelAttribute(instrumentViewModel.Instrument);
            Mode = marker.Mode.CreateKeyedEnumViewModelAttribute(instrumentViewModel.Instrument);
            Frequency = marker.Frequency.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);
            Level = marker.Level.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);

            // Must come after the four attributes are created, because registration reads Mode,
            // Source, Frequency and Level.
            RegisterAttributeActionLists();
        }

        /// <inheritdoc/>
        public IKeyedEnumViewModelAttribute Mode { get; private set; }

        /// <inheritdoc/>
        public IKeyedEnumViewModelAttribute Source { get; private set; }

        /// <inheritdoc/>
        public IDoubleViewModelAttribute Frequency { get; private set; }

        /// <inheritdoc/>
        public IDoubleViewModelAttribute Level { get; private set; }

        /// <inheritdoc/>
        public SolidColorBrush DisplayColor
        {
            get
            {
                // Parses the source plot's color string on every read; the result is null if the
                // parsed brush is not a SolidColorBrush.
                return new BrushConverter().ConvertFromString(marker.PlotColorOfSource.CurrentValue) as SolidColorBrush;
            }
        }

        /// <inheritdoc/>
        public uint Index
        {
            get
            {
                return marker.Index;
            }
        }

        /// <inheritdoc/>
        public string Label
        {
            get
            {
                return marker.Label;
            }
        }

        /// <inheritdoc/>
        public string Name
        {
            get
            {
                return marker.Name;
            }
        }

        /// <inheritdoc/>
        public bool IsActiveMarker
        {
            get
            {
                // Active when the shared index equals this marker's index; SetAsActiveMarker
                // writes that same index.
                return activeMarkerIndex.CurrentValue == marker.Index;
            }
        }

        /// <inheritdoc/>
        public bool Enabled
        {
            get
            {
                return marker.Enabled;
            }
        }

        /// <inheritdoc/>
        public bool IsVisible
        {
            get
            {
                // Visible only if the marker itself is visible, markers are enabled, and the
                // instrument is not waiting for sessions.
                return marker.IsVisible.CurrentValue && markersEnabled.CurrentValue.Value &&
                    instrumentViewModel.Instrument.Memento.DebugConfiguration.InstrumentDebugState.CurrentValue != InstrumentDebugState.WaitingForSessions;
            }
        }

        /// <inheritdoc/>
        public PlotsToSearch PlotToSnapTo
        {
            get
            {
                if (marker.Source.CurrentValue == Constants.Markers.UnassignedKey)
                {
                    // there is no source of this marker, search all plots
                    return PlotsToSearchIncludingCollapsed.Any;
                }

                // No plot map has arrived through OnPlotIndicesUpdated yet, so no single plot can
                // be chosen.
                if (SourceToIndices == null)
                {
                    return PlotsToSearchIncludingCollapsed.Any;
                }

                // The marker's source must be a key in the map; its plot index limits snapping to
                // that one plot.
                int missingValue = SourceToIndices[marker.Source.CurrentValue];
                return PlotsToSearchIncludingCollapsed.CreateInclude(new[] { missingValue });
            }
        }

        /// <inheritdoc/>
        public Point MarkerPosition
        {
            get
            {
                // X is the frequency and Y is the level; both must hold values.
                return new Point(Frequency.CurrentValue.Value, Level.CurrentValue.Value);
            }

            set
            {
                // Setting the position writes both attributes, which in turn raise MarkerPosition
                // through the action list.
                Frequency.CurrentValue = value.X;
                Level.CurrentValue = value.Y;
            }
        }

        private Dictionary<string, int> SourceToIndices { get; set; }

        /// <inheritdoc/>
        public void SetAsActiveMarker()
        {
            activeMarkerIndex.CurrentValue = marker.Index;
        }

        /// <inheritdoc/>
        public void SetMarkerMode(MarkerMode markerMode)
        {
            // The mode change is passed to the instrument as an immediate update action instead of
            // being set on the marker directly.
            instrumentViewModel.Instrument.UpdateHardwareWithAction(new UpdateAction(() => marker.Mode.CurrentValue = markerMode, UpdateBehavior.UpdateImmediately));
        }

        /// <inheritdoc/>
        public void OnPlotIndicesUpdated(Dictionary<string, int> sourceToIndices)
        {
            // PlotToSnapTo depends on this map, which is not an attribute, so its change is
            // announced here by hand.
            SourceToIndices = sourceToIndices;
            NotifyPropertyChanged("PlotToSnapTo");
        }

        private void RegisterAttributeActionLists()
        {
            // Each Add pairs an attribute with the property to re-notify when that attribute
            // changes; NotifyPropertyChanged does the raising.
            var markerAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);

            markerAttributeActionList.Add(marker.PlotColorOfSource, () => DisplayColor);
            markerAttributeActionList.Add(marker.Source, () => PlotToSnapTo);
            markerAttributeActionList.Add(marker.Mode, () => Enabled);
            // IsVisible depends on three attributes, so it is registered for each of them.
            markerAttributeActionList.Add(marker.IsVisible, () => IsVisible);
            markerAttributeActionList.Add(markersEnabled, () => IsVisible);
            markerAttributeActionList.Add(instrumentViewModel.Instrument.Memento.DebugConfiguration.InstrumentDebugState, () => IsVisible);
            markerAttributeActionList.Add(activeMarkerIndex, () => IsActiveMarker);
            markerAttributeActionList.Add(Frequency, () => MarkerPosition);
            markerAttributeActionList.Add(Level, () => MarkerPosition);

            var allAttributeActionLists = new List<IViewModelAttributeActionList>() { markerAttributeActionList };
            // The attributes' own lists are added as well; Level uses a throttled list while the
            // others do not.
            allAttributeActionLists.AddRange(Mode.CreateViewModelAttributeActionLists());
            allAttributeActionLists.AddRange(Source.CreateViewModelAttributeActionLists());
            allAttributeActionLists.AddRange(Frequency.CreateViewModelAttributeActionLists());
            allAttributeActionLists.AddRange(Level.CreateThrottledViewModelAttributeActionLists());

            foreach (var attributeActionList in allAttributeActionLists)
            {
                // Every list, this marker's and the attributes' own, is handed to the parent
                // instrument view model.
                instrumentViewModel.AddAttributeActionList(attributeActionList);
            }
        }
    }
}
