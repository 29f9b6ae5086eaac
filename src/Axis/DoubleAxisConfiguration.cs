using System.Collections.Generic;
using System.Windows.Controls;

using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;

using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// Axis for DoubleChart.
    /// </summary>
    public sealed class DoubleAxisConfiguration : AxisConfiguration
    {
        /// <summary>
        /// The default constructor passes this as the identifier, so a default axis starts with an
        /// empty identifier until one is set.
        /// </summary>
        private static readonly string _defaultIdentifier = string.Empty;
        private static readonly RangeAdjuster _defaultRangeAdjuster = RangeAdjuster.FitExactly;
        private static readonly Orientation _defaultOrientation = System.Windows.Controls.Orientation.Vertical;
        private static readonly Units _defaultUnits = InstrumentFramework.Units.None;
        private static readonly bool _defaultAutoScale = true;

        private const double DefaultMinimum = 0.0;
        private const double DefaultMaximum = 20.0;

        /// <summary>
        /// Held apart from AutoScale so that turning auto scale off and on again brings back the
        /// adjuster given at construction.
        /// </summary>
        private readonly RangeAdjuster _preferredAutoScaleAdjuster;
        /// <summary>
        /// Last minimum and maximum that passed CoerceMinimumAndMaximum, used to undo an entry that
        /// leaves maximum at or below minimum.
        /// </summary>
        private double _previousMinimum = 0.0;
        /// <summary>
        /// Starts equal to the default range, so a bad entry before any coercion falls back to 0 to
        /// 20.
        /// </summary>
        private double _previousMaximum = DefaultMaximum;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAxisConfiguration"/> class for the specified parameters.
        /// </summary>
        /// <param name="identifier">The unique identifier of the axis.</param>
        /// <param name="rangeAdjuster">Flags specifying how the axes should auto-scale.</param>
        /// <param name="minimum">The minimum value of the axis.</param>
        /// <param name="maximum">The maximum value of the axis.</param>
        /// <param name="orientation">The orientation of the axis.</param>
        /// <param name="units">The units in which the axis is scaled.</param>
        /// <param name="autoScale">Whether it auto scales or not based on rangeAdjuster.</param>
        public DoubleAxisConfiguration(string identifier, RangeAdjuster rangeAdjuster, double minimum, double maximum, Orientation orientation, Units units, bool autoScale) : base(orientation, units)
        {
            // Stored before the attributes are built, because GetRangeAdjuster returns it whenever
            // AutoScale is on.
            _preferredAutoScaleAdjuster = rangeAdjuster;
            Identifier.CurrentValue = identifier;

            AutoScale = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource("AxisConfiguration.AutoScale"), autoScale, Strings.On, Strings.Off);

            Maximum = AttributeFactory.CreateDoubleAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately,
                new HelpSource("AxisConfiguration.Maximum"), MinimumValue, MaximumValue, maximum,
                NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(ValueFormatterUnits, 6, MetricValueFormat.ValueWithPrefix));

            // Minimum gets its own duplicate of the units object, so a unit change made through
            // one attribute's formatter is not shared with the other.
            Minimum = AttributeFactory.CreateDoubleAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately,
                new HelpSource("AxisConfiguration.Minimum"), MinimumValue, MaximumValue, minimum,
                NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(ValueFormatterUnits.Duplicate(), 6, MetricValueFormat.ValueWithPrefix));

            ScaleKind = CreateScaleKindAttribute();

            // Called last, because it marks Minimum and Maximum read-only and they must exist
            // first.
            InitializeDefaultValues();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAxisConfiguration"/> class.
        /// </summary>
        public DoubleAxisConfiguration() :
            this(_defaultIdentifier, _defaultRangeAdjuster, DefaultMinimum, DefaultMaximum, _defaultOrientation, _defaultUnits, _defaultAutoScale)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAxisConfiguration"/> class.
        /// </summary>
        /// <param name="index">The configuration index of the axis configuration.</param>
        /// <param name="label">The label of the axis configuration.</param>
        /// <param name="identifier">The unique identifier of the axis configuration.</param>
        /// <param name="units">The units in which the axis configuration is scaled.</param>
        /// <param name="metricPrefixes">The metric prefixes supported by the axis.</param>
        /// <param name="orientation">The orientation of the axis configuration.</param>
        /// <param name="rangeAdjuster">Flags specifying how the axis configuration should auto-scale.</param>
        /// <param name="scale">The scale kind for the axis. Defaults to <see cref="ScaleKind.Linear"/>.</param>
        public DoubleAxisConfiguration(int index, string label, string identifier, Units units, IEnumerable<MetricPrefix> metricPrefixes, Orientation orientation, RangeAdjuster rangeAdjuster, ScaleKind scale = Axis.ScaleKind.Linear) :
            this(identifier, rangeAdjuster, DefaultMinimum, DefaultMaximum, orientation, _defaultUnits, _defaultAutoScale)
        {
            ConfigurationIndex.CurrentValue = index;
            Label.CurrentValue = label;
            // The chained constructor sets the default units, so this moves to the requested units
            // without changing the numbers; a 0 to 20 default stays 0 to 20 in the new units.
            UpdateToNewUnits(units, NoopUnitConverter);
            UpdateSupportedMetricPrefixForMinimumAndMaximum(metricPrefixes);
            ScaleKind.CurrentValue = scale;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAxisConfiguration"/> class.
        /// </summary>
        /// <param name="clone">The instance to clone.</param>
        public DoubleAxisConfiguration(DoubleAxisConfiguration clone) : base(clone)
        {
            // The remembered previous range is copied too, so a coercion on the clone falls back
            // to the same values as on the original.
            _preferredAutoScaleAdjuster = clone._preferredAutoScaleAdjuster;
            _previousMaximum = clone._previousMaximum;
            _previousMinimum = clone._previousMinimum;

            AutoScale = clone.AutoScale.Duplicate();
            Maximum = clone.Maximum.Duplicate();
            Minimum = clone.Minimum.Duplicate();
            ScaleKind = clone.ScaleKind.Duplicate();

            // A clone always starts with Minimum and Maximum read-only, whatever their access was
            // on the source.
            InitializeDefaultValues();
        }

        /// <summary>
        /// Gets a value indicating whether to automatically set the minimum and maximum value.
        /// </summary>
        public IBooleanAttribute AutoScale { get; }

        /// <summary>
        /// Gets a value indicating the minimum value of the axis.
        /// </summary>
        public IDoubleAttribute Minimum { get; }

        /// <summary>
        /// Gets a value indicating the maximum value of the axis.
        /// </summary>
        public IDoubleAttribute Maximum { get; }

        /// <summary>
        /// The linear or logarithmic representation of the values on the axis
        /// </summary>
        public IEnumAttribute<ScaleKind> ScaleKind { get; }

        /// <summary>
        /// Coerce the minimum and maximum value of axis if maximum value is less than or equal to minimum value.
        /// </summary>
        public void CoerceMinimumAndMaximum()
        {
            // Equal limits count as invalid, so a range such as 5 to 5 is rejected along with 10
            // to 5.
            if (Maximum.CurrentValue <= Minimum.CurrentValue)
            {
                // Both limits go back together, so a half-restored pair can never be in reverse
                // order.
                Maximum.CurrentValue = _previousMaximum;
                Minimum.CurrentValue = _previousMinimum;
            }

            // Runs on every call, so the remembered pair always holds the last valid range.
            _previousMinimum = Minimum.CurrentValue;
            _previousMaximum = Maximum.CurrentValue;
        }

        /// <summary>
        /// Creates a view model out of current axis configuration.
        /// </summary>
        /// <param name="axisConfiguration">The axis configuration to create the view model form.</param>
        /// <param name="instrumentViewModel">The instrument view model of the instrument to which the axis belongs to.</param>
        /// <param name="chartInformation">This is not used in double axis configuration.</param>
        /// <returns>The axis configuration view model.</returns>
        public override AxisConfigurationViewModel CreateAxisConfigurationViewModel(
            AxisConfiguration axisConfiguration,
            IInstrumentViewModel instrumentViewModel,
            IChartInformation chartInformation)
        {
            return new DoubleAxisConfigurationViewModel((DoubleAxisConfiguration)axisConfiguration, instrumentViewModel);
        }

        /// <summary>
        /// Create a new instance of the <see cref="DoubleAxisConfiguration"/> class by copying from the specified original.
        /// </summary>
        /// <returns>The duplicate object which was created based on the original.</returns>
        public override IAttributeSource Clone()
        {
            return new DoubleAxisConfiguration(this);
        }

        /// <summary>
        /// Gets the range scale kind for the axis based on the axis configuration.
        /// </summary>
        /// <returns>The range scale kind for the axis.</returns>
        public RangeScaleKind GetRangeScaleKind()
        {
            return ScaleKind.CurrentValue == Axis.ScaleKind.Logarithmic ?
                RangeScaleKind.LogarithmBase10 :
                RangeScaleKind.Linear;
        }

        /// <summary>
        /// Converts the units of the axis and the chart values to specified units.
        /// </summary>
        /// <param name="newUnits">The new units.</param>
        /// <param name="unitConverterDelegate">The converter to converts from one unit to another.</param>
        public void UpdateToNewUnits(Units newUnits, UnitConverterDelegate unitConverterDelegate)
        {
            // Minimum and Maximum are converted from the old units before the base class records
            // the new ones, since the conversion reads Units.CurrentValue as the source.
            Minimum.ConvertUnits(Units.CurrentValue, newUnits, unitConverterDelegate);
            Maximum.ConvertUnits(Units.CurrentValue, newUnits, unitConverterDelegate);

            base.UpdateToNewUnits(newUnits, unitConverterDelegate);
        }

        /// <summary>
        /// Update the metric prefix supported by minimum and maximum attribute.
        /// </summary>
        /// <param name="supportedMetricPrefixes">The metric prefix supported by the axis.</param>
        public void UpdateSupportedMetricPrefixForMinimumAndMaximum(IEnumerable<MetricPrefix> supportedMetricPrefixes)
        {
            Minimum.UpdateSupportedEntryPrefixes(supportedMetricPrefixes);
            Maximum.UpdateSupportedEntryPrefixes(supportedMetricPrefixes);
        }

        /// <summary>
        /// Get the range adjuster of the axis chart.
        /// </summary>
        /// <returns>Range Adjuster.</returns>
        public RangeAdjuster GetRangeAdjuster()
        {
            // With auto scale off the chart gets None and keeps the manual limits; with it on, the
            // adjuster given at construction is used.
            return AutoScale.CurrentValue ? _preferredAutoScaleAdjuster : RangeAdjuster.None;
        }

        /// <summary>
        ///  Update the range and enabled state of Max and Min based on state of AutoScale.
        /// </summary>
        public void UpdateMinimumMaximumReadability()
        {
            // Disable the Maximum and Minimum attributes in Axis configuration UI when AutoScale is true
            if (AutoScale.CurrentValue)
            {
                Maximum.MarkReadOnly();
                Minimum.MarkReadOnly();
            }
            else
            {
                Maximum.UpdateReadWriteAccess();
                Minimum.UpdateReadWriteAccess();
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<IAttribute> GetCustomAttributesCausingLayoutChange()
        {
            return new List<IAttribute>
            {
                AutoScale
            };
        }

        /// <inheritdoc />
        protected override IEnumerable<IAttribute> CollectCustomSynchronizedAttributes()
        {
            return new List<IAttribute>
            {
                 AutoScale,
                 Maximum,
                 Minimum,
                 ScaleKind
            };
        }

        /// <inheritdoc/>
        protected override void ExchangeCustomConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Coerced first, so an export never writes, and an import never starts from, a range
            // with maximum at or below minimum.
            CoerceMinimumAndMaximum();
            lexicon.ExchangeConfiguration(container, lexicon.AxisAutoScale, AutoScale, export);
            // On export the limits are written only when auto scale is off; on import they are
            // always read if present.
            if (!export || !AutoScale.CurrentValue)
            {
                lexicon.ExchangeConfiguration(container, lexicon.AxisMinimum, Minimum, export);
                lexicon.ExchangeConfiguration(container, lexicon.AxisMaximum, Maximum, export);
            }

            lexicon.ExchangeConfiguration(container, lexicon.AxisScaleKind, ScaleKind, export);

            // After importing configuration, we should update min, max readability and make unit-related changes
            UpdateMinimumMaximumReadability();
            // A no-op conversion that passes the current units on again, so the attributes pick up
            // the units after import without altering their numbers.
            UpdateToNewUnits(Units.CurrentValue, NoopUnitConverter);

            // Update attribute intervals based on changed value exchanged during config import
            Minimum.UpdateIntervalBasedOnCurrentValue();
            Maximum.UpdateIntervalBasedOnCurrentValue();
        }

        private static IEnumAttribute<ScaleKind> CreateScaleKindAttribute()
        {
            var supportedScaleOptions = new Dictionary<ScaleKind, string>
            {
                { Axis.ScaleKind.Linear, Strings.Linear },
                { Axis.ScaleKind.Logarithmic, Strings.Logarithmic }
            };

            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("AxisConfiguration.ScaleKind"),
                supportedScaleOptions,
                Axis.ScaleKind.Linear);
        }

        /// <summary>
        /// Called by every constructor; the access is changed later by
        /// UpdateMinimumMaximumReadability when AutoScale changes.
        /// </summary>
        private void InitializeDefaultValues()
        {
            // Minimum and Maximum are read-only by default.
            Minimum.MarkReadOnly();
            Maximum.MarkReadOnly();
        }
    }
}
