using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Internal;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Row model for one channel's statistics. It mirrors instrument attributes as view model
    /// attributes and keeps those mirrors current through action lists registered with the
    /// instrument view model. UnregisterAttributeActionLists must be called when the row is
    /// dropped, or the registered lists stay with the instrument view model.
    /// </summary>
    public sealed class StatisticsViewModel : BaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">The instrument view model.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="statistics">The statistics.</param>
        /// <param name="valueSource">The value source.</param>
        public StatisticsViewModel(IInstrumentViewModel instrumentViewModel, IChannel channel, Statistics statistics, string valueSource) :
            this(instrumentViewModel, channel, statistics, valueSource, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsViewModel"/> class.
        /// </summary>
        /// <param name="instrumentViewModel">The instrument view model.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="statistics">The statistics.</param>
        /// <param name="valueSource">The value source.</param>
        /// <param name="valueSourceRangeStrategy">The value source range strategy.</param>
        public StatisticsViewModel(IInstrumentViewModel instrumentViewModel, IChannel channel, Statistics statistics, string valueSource, IStatisticsValueSourceRangeProvider valueSourceRangeStrategy)
        {
            _instrumentViewModel = instrumentViewModel;
            _channel = channel;

            // Every view model attribute is built against the same instrument, so all of them
            // share its update path.
            var instrument = instrumentViewModel.Instrument;

            ChannelAlias = _channel.Alias.CreateReadOnlyStringViewModelAttribute(instrument);
            Enabled = statistics.Enabled.CreateBooleanViewModelAttribute(instrument);
            Value = statistics.Value.CreateReadOnlyDoubleViewModelAttribute(instrument);
            Mean = statistics.Mean.CreateReadOnlyDoubleViewModelAttribute(instrument);
            Minimum = statistics.Minimum.CreateReadOnlyDoubleViewModelAttribute(instrument);
            Maximum = statistics.Maximum.CreateReadOnlyDoubleViewModelAttribute(instrument);
            Range = statistics.Range.CreateReadOnlyDoubleViewModelAttribute(instrument);
            StandardDeviation = statistics.StandardDeviation.CreateReadOnlyDoubleViewModelAttribute(instrument);
            Count = statistics.Count.CreateReadOnlyIntegerViewModelAttribute(instrument);
            ValueSource = valueSource;
            _valueSourceRangeStrategy = valueSourceRangeStrategy;

            // The range lists are kept apart from the others so the range provider can be swapped
            // without re-registering the rest. Both lists must exist before the Register calls
            // below.
            _attributeActionLists = new List<IViewModelAttributeActionList>();
            _attributeActionListsForValueSourceRange = new List<IViewModelAttributeActionList>();
            RegisterAttributeActionLists();
            RegisterAttributeActionListsForValueSourceRange();
        }

        /// <summary>
        /// Gets or sets the value source.
        /// </summary>
        /// <value>The value source.</value>
        public string ValueSource { get; set; }

        /// <summary>
        /// Gets the value source range display string.
        /// </summary>
        /// <value>The value source range display string.</value>
        public string ValueSourceRangeDisplayString => _valueSourceRangeStrategy?.RangeDisplayString ?? string.Empty;

        /// <summary>
        /// Gets the value source range value for sorting.
        /// </summary>
        /// <value>The value source range value for sorting.</value>
        public double ValueSourceRangeValueForSorting => _valueSourceRangeStrategy?.RangeValueForSorting ?? double.NegativeInfinity;

        /// <summary>
        /// Gets the channel alias.
        /// </summary>
        /// <value>The channel alias.</value>
        public IStringViewModelAttribute ChannelAlias { get; }

        /// <summary>
        /// Gets the enabled.
        /// </summary>
        /// <value>The enabled.</value>
        public IBooleanViewModelAttribute Enabled { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public IDoubleViewModelAttribute Value { get; }

        /// <summary>
        /// Gets the mean.
        /// </summary>
        /// <value>The mean.</value>
        public IDoubleViewModelAttribute Mean { get; }

        /// <summary>
        /// Gets the minimum.
        /// </summary>
        /// <value>The minimum.</value>
        public IDoubleViewModelAttribute Minimum { get; }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <value>The maximum.</value>
        public IDoubleViewModelAttribute Maximum { get; }

        /// <summary>
        /// Gets the range.
        /// </summary>
        /// <value>The range.</value>
        public IDoubleViewModelAttribute Range { get; }

        /// <summary>
        /// Gets the standard deviation.
        /// </summary>
        /// <value>The standard deviation.</value>
        public IDoubleViewModelAttribute StandardDeviation { get; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public IIntegerViewModelAttribute Count { get; }

        /// <summary>
        /// Gets the display color.
        /// </summary>
        /// <value>The display color.</value>
        public SolidColorBrush DisplayColor => _channel.Enabled.CurrentValue ? FreezableUtility.CreateFrozenSolidColorBrush(_channel.PlotColor.CurrentValue) : FreezableUtility.CreateFrozenSolidColorBrush("#00FFFFFF");

        /// <summary>
        /// Updates the value source range attribute.
        /// </summary>
        /// <param name="valueSourceRangeStrategy">The value source range strategy.</param>
        public void UpdateValueSourceRangeAttribute(IStatisticsValueSourceRangeProvider valueSourceRangeStrategy)
        {
            // Order matters here. The old lists are removed while the old provider is still set,
            // because the unregister step checks that provider. Swapping the provider first would
            // skip removing the stale lists.
            UnregisterAttributeActionListsForValueSourceRange();
            _valueSourceRangeStrategy = valueSourceRangeStrategy;
            RegisterAttributeActionListsForValueSourceRange();
        }

        /// <summary>
        /// Unregister actions for the attributes
        /// </summary>
        public void UnregisterAttributeActionLists()
        {
            // Removes each list registered at construction. The local list is not cleared, so a
            // second call only repeats the removals.
            foreach (IViewModelAttributeActionList list in _attributeActionLists)
            {
                _instrumentViewModel.RemoveAttributeActionList(list);
            }
            UnregisterAttributeActionListsForValueSourceRange();
        }

        private IStatisticsValueSourceRangeProvider _valueSourceRangeStrategy;
        private readonly IInstrumentViewModel _instrumentViewModel;
        private readonly IChannel _channel;
        private readonly IList<IViewModelAttributeActionList> _attributeActionLists;
        private readonly IList<IViewModelAttributeActionList> _attributeActionListsForValueSourceRange;

        private void RegisterAttributeActionLists()
        {
            // Alias and Enabled use plain action lists, while the statistics values use throttled
            // ones, presumably to limit UI churn from frequently changing measurements.
            _attributeActionLists.AddRange(ChannelAlias.CreateViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Enabled.CreateViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Value.CreateThrottledViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Mean.CreateThrottledViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Minimum.CreateThrottledViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Maximum.CreateThrottledViewModelAttributeActionLists());
            _attributeActionLists.AddRange(StandardDeviation.CreateThrottledViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Range.CreateThrottledViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Count.CreateThrottledViewModelAttributeActionLists());
            // DisplayColor is computed, so it is raised through NotifyPropertyChanged whenever the
            // channel's Enabled or PlotColor attribute changes. A disabled channel gets a fully
            // transparent brush.
            var displayColorActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            displayColorActionList.Add(_channel.Enabled, () => DisplayColor);
            displayColorActionList.Add(_channel.PlotColor, () => DisplayColor);
            _attributeActionLists.Add(displayColorActionList);
            foreach (IViewModelAttributeActionList list in _attributeActionLists)
            {
                _instrumentViewModel.AddAttributeActionList(list);
            }
        }

        private void RegisterAttributeActionListsForValueSourceRange()
        {
            // With no provider, or one whose range attribute is null, nothing is added. The loop
            // then registers whatever the list already holds, which is empty after construction or
            // after an unregister that cleared it.
            if (_valueSourceRangeStrategy?.RangeViewModelAttribute != null)
            {
                var valueSourceRangeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
                // Both the sorting value and the display string derive from the same range
                // attribute, so one change raises both properties.
                valueSourceRangeActionList.Add(_valueSourceRangeStrategy.RangeViewModelAttribute, () => ValueSourceRangeValueForSorting);
                valueSourceRangeActionList.Add(_valueSourceRangeStrategy.RangeViewModelAttribute, () => ValueSourceRangeDisplayString);
                _attributeActionListsForValueSourceRange.AddRange(_valueSourceRangeStrategy.RangeViewModelAttribute.CreateViewModelAttributeActionLists());
                _attributeActionListsForValueSourceRange.Add(valueSourceRangeActionList);
            }
            foreach (IViewModelAttributeActionList list in _attributeActionListsForValueSourceRange)
            {
                _instrumentViewModel.AddAttributeActionList(list);
            }
        }

        private void UnregisterAttributeActionListsForValueSourceRange()
        {
            // The same null check as in Register. If the provider has no range attribute, nothing
            // was registered, so there is nothing to remove.
            if (_valueSourceRangeStrategy?.RangeViewModelAttribute != null)
            {
                foreach (IViewModelAttributeActionList list in _attributeActionListsForValueSourceRange)
                {
                    _instrumentViewModel.RemoveAttributeActionList(list);
                }
                _attributeActionListsForValueSourceRange.Clear();
            }
        }
    }
}
