/*
 * Adapts one marker for the graph and configuration views. It wraps the marker's mode, source,
 * frequency and level as view-model attributes and derives display values from them: color, snap
 * target, position and visibility. RegisterAttributeActionLists links each underlying attribute to
 * the derived properties that read it, so a change raises property-changed notifications for them,
 * and it hands those lists to the instrument view model. The plot map arrives separately through
 * OnPlotIndicesUpdated and decides which plot the marker snaps to.
 */
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Markers.Internal;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework.Markers
{
    public sealed class MarkerViewModel : BaseViewModel, IConfigurableMarkerViewModel, IGraphMarkerViewModel
    {
        private readonly IMarker _marker;
        private readonly IInstrumentViewModel _instrumentViewModel;
        /// <summary>
        /// Markers-on switch that IsVisible requires in addition to the marker's own visibility.
        /// </summary>
        private readonly IBooleanViewModelAttribute _markersEnabled;
        /// <summary>
        /// Index of the active marker. IsActiveMarker compares it with this marker's index.
        /// </summary>
        private readonly IIntegerViewModelAttribute _activeMarkerIndex;

        public MarkerViewModel(
            IInstrumentViewModel instrumentViewModel,
            IBooleanViewModelAttribute markersEnabled,
            IIntegerViewModelAttribute activeMarkerIndex,
            IMarker marker)
        {
            _marker = marker;
            _markersEnabled = markersEnabled;
            _activeMarkerIndex = activeMarkerIndex;
            _instrumentViewModel = instrumentViewModel;
            Source = marker.Source.CreateKeyedEnumViewModelAttribute(instrumentViewModel.Instrument);
            Mode = marker.Mode.CreateKeyedEnumViewModelAttribute(instrumentViewModel.Instrument);
            Frequency = marker.Frequency.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);
            Level = marker.Level.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);

            RegisterAttributeActionLists();
        }

        public IKeyedEnumViewModelAttribute Mode { get; }

        public IKeyedEnumViewModelAttribute Source { get; }

        public IDoubleViewModelAttribute Frequency { get; }

        public IDoubleViewModelAttribute Level { get; }

        public long ZIndex => _marker.ZIndex.CurrentValue;

        /// <summary>
        /// A new frozen brush is built from the color string on every read.
        /// </summary>
        public SolidColorBrush DisplayColor => FreezableUtility.CreateFrozenSolidColorBrush(_marker.PlotColorOfSource.CurrentValue);

        public uint Index => _marker.Index;

        public string Label => _marker.Label;

        public string Name => _marker.Name;

        public bool IsActiveMarker => _activeMarkerIndex.CurrentValue == _marker.Index;

        public bool Enabled => _marker.Enabled;

        /// <summary>
        /// Visible only when the marker itself is visible, markers are switched on, and the
        /// instrument is not waiting for sessions.
        /// </summary>
        public bool IsVisible => _marker.IsVisible.CurrentValue &&
                                 _markersEnabled.CurrentValue.Value &&
                                 _instrumentViewModel.Instrument.Memento.DebugConfiguration.InstrumentDebugState.CurrentValue != Debug.InstrumentDebugState.WaitingForSessions;

        public NationalInstruments.Controls.PlotsToSearch PlotToSnapTo
        {
            get
            {
                // With no source assigned, or no plot map received yet, the marker may snap to any
                // plot, collapsed ones included.
                if (_marker.Source.CurrentValue == Constants.Markers.UnassignedKey)
                {
                    return PlotsToSearchIncludingCollapsed.Any;
                }
                if (SourceToIndices == null)
                {
                    return PlotsToSearchIncludingCollapsed.Any;
                }
                // Restricts snapping to the plot index mapped to the source channel's name.
                var plotIndex = SourceToIndices[_marker.Source.CurrentValue];
                return PlotsToSearchIncludingCollapsed.CreateInclude(new[] { plotIndex });
            }
        }

        public Point MarkerPosition
        {
            get
            {
                // Frequency is the X coordinate and level the Y coordinate; the setter writes both
                // back through the view-model attributes.
                return new Point(Frequency.CurrentValue.Value, Level.CurrentValue.Value);
            }
            set
            {
                Frequency.CurrentValue = value.X;
                Level.CurrentValue = value.Y;
            }
        }

        private Dictionary<string, int> SourceToIndices { get; set; }

        public void SetAsActiveMarker()
        {
            // The action registered on _activeMarkerIndex then raises the change for
            // IsActiveMarker.
            _activeMarkerIndex.CurrentValue = _marker.Index;
        }

        public void SetMarkerMode(Mode mode)
        {
            // The mode change runs as an update action handed to the instrument, not as a direct
            // assignment from the view.
            _instrumentViewModel.Instrument.UpdateHardwareWithAction(
            new UpdateAction(() =>
                {
                    _marker.Mode.CurrentValue = mode;
                },
                UpdateBehavior.UpdateImmediately));
        }

        public void OnPlotIndicesUpdated(Dictionary<string, int> sourceToIndices)
        {
            SourceToIndices = sourceToIndices;
            // The map is not an attribute, so no action list covers it and the notification has to
            // be raised here.
            NotifyPropertyChanged(nameof(PlotToSnapTo));
        }

        private void RegisterAttributeActionLists()
        {
            // Each entry raises property-changed for its derived property when the given attribute
            // changes. IsVisible appears once for each of its three inputs, and MarkerPosition
            // once for each coordinate.
            var plotActionList = AttributeActionListFactory.CreateViewModelAttributeActionList((p) => NotifyPropertyChanged(p));

            plotActionList.Add<SolidColorBrush>(_marker.PlotColorOfSource, () => DisplayColor);
            plotActionList.Add<NationalInstruments.Controls.PlotsToSearch>(_marker.Source, () => PlotToSnapTo);
            // Enabled derives from Mode, so mode changes notify Enabled.
            plotActionList.Add<bool>(_marker.Mode, () => Enabled);
            plotActionList.Add<bool>(_marker.IsVisible, () => IsVisible);
            plotActionList.Add<long>(_marker.ZIndex, () => ZIndex);
            plotActionList.Add<bool>(_markersEnabled, () => IsVisible);
            plotActionList.Add<bool>(_instrumentViewModel.Instrument.Memento.DebugConfiguration.InstrumentDebugState, () => IsVisible);
            plotActionList.Add<bool>(_activeMarkerIndex, () => IsActiveMarker);
            plotActionList.Add<Point>(Frequency, () => MarkerPosition);
            plotActionList.Add<Point>(Level, () => MarkerPosition);

            var attributeActionLists = new List<IViewModelAttributeActionList> { plotActionList };

            attributeActionLists.AddRange(Mode.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(Source.CreateViewModelAttributeActionLists());
            attributeActionLists.AddRange(Frequency.CreateViewModelAttributeActionLists());
            // Level alone uses throttled lists; the other three use plain ones.
            attributeActionLists.AddRange(Level.CreateThrottledViewModelAttributeActionLists());

            foreach (var attributeActionList in attributeActionLists)
            {
                _instrumentViewModel.AddAttributeActionList(attributeActionList);
            }
        }
    }
}
