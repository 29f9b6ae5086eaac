using System.Collections.Generic;

using NationalInstruments.Controls;
using NationalInstruments.ControlModel;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// View model for <see cref="DoubleAxisConfiguration"/>.
    /// </summary>
    public sealed class DoubleAxisConfigurationViewModel : AxisConfigurationViewModel
    {
        private IList<IViewModelAttributeActionList> _attributeActionLists;

        /// <summary>
        /// Copy of the configuration's scale kind kept for binding, refreshed by
        /// UpdateAxisScaleKind.
        /// </summary>
        private RangeScaleKind _axisScaleKind;
        private RangeAdjuster _rangeAdjuster;

        private Range<double> _range;

        /// <summary>
        /// Set when a pan or zoom writes the attribute, so the change notification that follows
        /// does not coerce and reset the range it came from.
        /// </summary>
        private bool _minimumValueUpdatedFromRange;
        private bool _maximumValueUpdatedFromRange;

        /// <summary>
        /// <see cref="RangeDivisionsMode"/> for <see cref="DoubleAxisConfigurationViewModel.AxisScaleKind"/> = RangeScaleKind.Linear.
        /// </summary>
        private static readonly RangeDivisionsMode _count5RangeDivisionsMode = RangeDivisionsMode.CreateCountMode(5);

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAxisConfigurationViewModel"/> class.
        /// </summary>
        /// <param name="axisConfiguration">Axis configuration for this view model.</param>
        /// <param name="instrumentViewModel">IInstrument view model.</param>
        public DoubleAxisConfigurationViewModel(
            DoubleAxisConfiguration axisConfiguration,
            IInstrumentViewModel instrumentViewModel) :
            base(axisConfiguration, instrumentViewModel)
        {
            // Scale kind is set before the range, so the first range is shown with the right
            // divisions mode.
            UpdateAxisScaleKind();
            UpdateAutoScaleSettings();
        }

        /// <summary>
        /// Gets a value indicating whether axis scale is linear or logarithmic.
        /// </summary>
        /// <Value> Linear, LogarithmBase10 or LogarithmBase2</Value>
        public RangeScaleKind AxisScaleKind
        {
            get
            {
                return _axisScaleKind;
            }

            set
            {
                _axisScaleKind = value;
                NotifyPropertyChanged(nameof(AxisScaleKind));
                // YAxisMajorDivisionsMode depends on the scale kind, so bindings to it are told to
                // refresh too.
                NotifyPropertyChanged(nameof(YAxisMajorDivisionsMode));
            }
        }

        /// <summary>
        /// Gets or sets the chart instance <see cref="RangeAdjuster"/>.
        /// </summary>
        public RangeAdjuster RangeAdjuster
        {
            get
            {
                return _rangeAdjuster;
            }

            set
            {
                _rangeAdjuster = value;
                NotifyPropertyChanged(nameof(RangeAdjuster));
            }
        }

        /// <summary>
        /// Gets or sets the chart instance Range.
        /// </summary>
        public override Range<double> Range
        {
            get
            {
                return _range;
            }

            set
            {
                // An equal range returns early, which stops a loop between the range and the
                // attribute change handlers.
                if (_range == value)
                {
                    return;
                }

                _range = value;
                // The attributes are written before the Range notification, so listeners see
                // attributes that already match.
                UpdateAttributeValuesFromRange(value);
                NotifyPropertyChanged(nameof(Range));
            }
        }

        /// <inheritdoc />
        public override GeneralValueFormatter AxisValueFormatter => new SystemInternationalFormatter { Format = "0.000" };

        /// <summary>
        /// Returns <see cref="RangeDivisionsMode.Auto"/> for scale = logarithmic and 5 for linear. Bound to Divisions count text box in axis configuration.
        /// </summary>
        /// <value>
        /// Depending on the value of the scale it may return <see cref="_count5RangeDivisionsMode"/> or <see cref="RangeDivisionsMode.Auto"/>.
        /// </value>
        public RangeDivisionsMode YAxisMajorDivisionsMode
        {
            get
            {
                // Linear scales use five major divisions; logarithmic scales let the chart pick
                // the divisions.
                return Equals(AxisScaleKind, RangeScaleKind.Linear) ? _count5RangeDivisionsMode : RangeDivisionsMode.Auto;
            }
        }

        /// <summary>
        /// Gets the double axis configuration.
        /// </summary>
        /// <value>
        /// The double axis configuration.
        /// </value>
        public DoubleAxisConfiguration DoubleAxisConfiguration
        {
            get { return (DoubleAxisConfiguration)AxisConfiguration; }
        }

        /// <summary>
        /// Gets the auto scale.
        /// </summary>
        /// <value>
        /// The auto scale.
        /// </value>
        public IEnumViewModelAttribute AutoScale { get; private set; }

        /// <summary>
        /// Gets the auto scale boolean.
        /// </summary>
        /// <value>
        /// The auto scale boolean.
        /// </value>
        public IBooleanViewModelAttribute AutoScaleBoolean { get; private set; }

        /// <summary>
        /// Gets the minimum.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        public IDoubleViewModelAttribute Minimum { get; private set; }

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        public IDoubleViewModelAttribute Maximum { get; private set; }

        /// <summary>
        /// The linear or logarithmic representation of the values on the axis
        /// </summary>
        public IEnumViewModelAttribute ScaleKind { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the minimum or maximum value is updated.
        /// </summary>
        private bool RangeAlreadyUpdated => _minimumValueUpdatedFromRange || _maximumValueUpdatedFromRange;

        /// <summary>
        /// Called by pan zoom editing to set the minimum and maximum attributes.
        /// </summary>
        /// <param name="minimum">Updated minimum value.</param>
        /// <param name="maximum">Updated maximum value.</param>
        /// <param name="autoScale">Auto scale.</param>
        public void UpdatePanZoomRange(double minimum, double maximum, bool autoScale)
        {
            // The range is applied before auto scale, so the new limits are in place when the auto
            // scale change handler reads them.
            Range = new Range<double>(minimum, maximum);
            DoubleAxisConfiguration.AutoScale.CurrentValue = autoScale;
        }

        /// <inheritdoc />
        protected override void CreateCustomViewModelAttributes()
        {
            AutoScale = DoubleAxisConfiguration.AutoScale.CreateEnumViewModelAttribute(
                Instrument,
                null,
                Strings.AutoScale,
                // This value can be changed to EnumControlType.ListBox if we need to display multiple tuning options at once
                EnumControlType.ComboBox);

            AutoScaleBoolean = DoubleAxisConfiguration.AutoScale.CreateBooleanViewModelAttribute(Instrument,
                                null,
                                Strings.AutoScale,
                                BooleanControlType.ToggleButton);

            Minimum = DoubleAxisConfiguration.Minimum.CreateDoubleViewModelAttribute(Instrument, null, Strings.Minimum,
                NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.TextInput);

            Maximum = DoubleAxisConfiguration.Maximum.CreateDoubleViewModelAttribute(Instrument, null, Strings.Maximum,
                NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.TextInput);

            ScaleKind = DoubleAxisConfiguration.ScaleKind.CreateEnumViewModelAttribute(
                Instrument,
                null,
                Strings.AxisScaleKind,
                // This value can be changed to EnumControlType.ListBox if we need to display multiple tuning options at once
                EnumControlType.ComboBox);
        }

        /// <inheritdoc />
        protected override void RegisterCustomNotificationList()
        {
            _attributeActionLists = new List<IViewModelAttributeActionList>();
            _attributeActionLists.AddRange(ScaleKind.CreateViewModelAttributeActionLists());
            _attributeActionLists.AddRange(AutoScale.CreateViewModelAttributeActionLists());
            _attributeActionLists.AddRange(AutoScaleBoolean.CreateViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Minimum.CreateViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Maximum.CreateViewModelAttributeActionLists());

            var attributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            attributeActionList.Add(ScaleKind, UpdateAxisScaleKind);
            attributeActionList.Add(DoubleAxisConfiguration.AutoScale, UpdateAutoScaleSettings);
            attributeActionList.Add(Minimum, () =>
            {
                CoerceValueAndUpdateRange();
                // The flag is cleared only after the coercion check, so the handler for the change
                // a pan or zoom made itself does nothing.
                _minimumValueUpdatedFromRange = false;
            });

            attributeActionList.Add(Maximum, () =>
            {
                CoerceValueAndUpdateRange();
                _maximumValueUpdatedFromRange = false;
            });

            _attributeActionLists.Add(attributeActionList);

            foreach (var attributeActionsList in _attributeActionLists)
            {
                InstrumentViewModel.AddAttributeActionList(attributeActionsList);
            }
        }

        /// <inheritdoc />
        protected override void UnregisterCustomNotificationList()
        {
            foreach (var attributeActionsList in _attributeActionLists)
            {
                InstrumentViewModel.RemoveAttributeActionList(attributeActionsList);
            }
        }

        // Update whether the axis scale is linear or logarithmic
        private void UpdateAxisScaleKind()
        {
            AxisScaleKind = DoubleAxisConfiguration.GetRangeScaleKind();
        }

        // Coerce the minimum and maximum value and update the range
        private void CoerceValueAndUpdateRange()
        {
            // With auto scale on the limits are read-only and follow the chart, so they are not
            // coerced.
            if (DoubleAxisConfiguration.AutoScale.CurrentValue)
            {
                return;
            }

            if (RangeAlreadyUpdated)
            {
                return;
            }
            DoubleAxisConfiguration.CoerceMinimumAndMaximum();
            // Pushes the coerced limits back into Range and refreshes the adjuster.
            UpdateAutoScaleSettings();
        }

        // Update auto scale settings
        private void UpdateAutoScaleSettings()
        {
            RangeAdjuster = DoubleAxisConfiguration.GetRangeAdjuster();
            // Skipped while a pan or zoom change is still being handled, so the chart's range is
            // not overwritten by stale attribute values.
            if (!RangeAlreadyUpdated)
            {
                Range = new Range<double>(DoubleAxisConfiguration.Minimum.CurrentValue, DoubleAxisConfiguration.Maximum.CurrentValue);
            }
        }

        // Update attribute value from Range value
        private void UpdateAttributeValuesFromRange(Range<double> range)
        {
            // Each flag is set only for a limit that really changed; an unchanged limit raises no
            // notification that would clear it. The flag is set before the write, as the change
            // handler may run while the value is written.
            if (Maximum.CurrentValue != range.Maximum)
            {
                _maximumValueUpdatedFromRange = true;
                Maximum.CurrentValue = range.Maximum;
            }

            if (Minimum.CurrentValue != range.Minimum)
            {
                _minimumValueUpdatedFromRange = true;
                Minimum.CurrentValue = range.Minimum;
            }
        }
    }
}
