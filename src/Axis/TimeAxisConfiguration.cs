using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using Newtonsoft.Json.Linq;

using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Axis.Internal;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// The <see cref="TimeAxisConfiguration"/> provides a <see cref="TimeFormat"/> attribute so you can select between
    /// absolute timestamps and timestamps relative to the Start of the current capture.
    /// </summary>
    public sealed class TimeAxisConfiguration : AxisConfiguration
    {
        /// <summary>
        /// The default time chart length in seconds.
        /// </summary>
        public const double DefaultChartLengthInSeconds = 20.0;

        /// <summary>
        /// Chart length is limited to 10 to 600 seconds, 10 seconds to 10 minutes.
        /// </summary>
        private const double MinimumChartLengthInSeconds = 10;
        private const double MaximumChartLengthInSeconds = 600;

        private ChartRangeHandler _chartRangeHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeAxisConfiguration"/> class.
        /// </summary>
        /// <param name="identifierPrefix">The identifier prefix of the axis, defaults to string.Empty.</param>
        public TimeAxisConfiguration(string identifierPrefix)
            : base(System.Windows.Controls.Orientation.Horizontal, InstrumentFramework.Units.Seconds)
        {
            ChartLengthInSeconds = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("AxisConfiguration.ChartLength"),
                UnitsFactory.CreateMetricUnits(MetricPrefix.Base, InstrumentFramework.Units.Seconds),
                MinimumChartLengthInSeconds, MaximumChartLengthInSeconds, DefaultChartLengthInSeconds);
            TimeFormat = CreateFormatAttribute();

            // Sets the identifier to the time label, so the prefix is added afterwards; a prefix
            // "A" gives "A" followed by the label.
            InitializeDefaultValues();

            Identifier.CurrentValue = identifierPrefix + Identifier.CurrentValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeAxisConfiguration"/> class.
        /// </summary>
        /// <param name="clone">The instance to clone.</param>
        public TimeAxisConfiguration(TimeAxisConfiguration clone) : base(clone)
        {
            ChartLengthInSeconds = clone.ChartLengthInSeconds.Duplicate();
            TimeFormat = clone.TimeFormat.Duplicate();

            // This sets the identifier back to the plain time label, so a clone does not keep the
            // source's prefix.
            InitializeDefaultValues();
        }

        /// <summary>
        /// Gets the IDoubleAttribute for the chart length in seconds.
        /// </summary>
        public IDoubleAttribute ChartLengthInSeconds { get; }

        /// <summary>
        /// Gets the TimeFormat attribute for this chart.
        /// </summary>
        public IEnumAttribute<TimeFormat> TimeFormat { get; }

        /// <summary>
        /// Gets or sets the minimum value of the Chart
        /// </summary>
        public double Minimum { get; set; }

        /// <summary>
        /// Gets or sets the maximum value on the Chart
        /// </summary>
        public double Maximum { get; set; }

        /// <inheritdoc/>
        public override AxisConfigurationViewModel CreateAxisConfigurationViewModel(
            AxisConfiguration axisConfiguration,
            IInstrumentViewModel instrumentViewModel,
            IChartInformation chartInformation)
        {
            return new TimeAxisConfigurationViewModel((TimeAxisConfiguration)axisConfiguration, instrumentViewModel, chartInformation);
        }

        /// <summary>
        /// Create a new instance of the <see cref="TimeAxisConfiguration"/> class by copying from the specified original.
        /// </summary>
        /// <returns>The duplicate object which was created based on the original.</returns>
        public override IAttributeSource Clone()
        {
            return new TimeAxisConfiguration(this);
        }

        /// <summary>
        /// Changes the start time of the chart.
        /// </summary>
        public void OnOffsetChanged()
        {
            _chartRangeHandler.OnOffsetChanged();
        }

        /// <summary>
        /// Update the configuration changes that may be caused by chart capture.
        /// </summary>
        /// <param name="chartInformation">The chart info.</param>
        public void UpdateState(IChartInformation chartInformation)
        {
            _chartRangeHandler.UpdateState(chartInformation);
        }

        /// <summary>
        /// Change the max and min values of the axis on chart length change.
        /// </summary>
        /// <param name="chartInformation">The chart info.</param>
        public void OnChartLengthChanged(IChartInformation chartInformation)
        {
            _chartRangeHandler.UpdateMinimumAndMaximumForNewChartLength(chartInformation);
        }

        /// <inheritdoc />
        protected override IEnumerable<IAttribute> CollectCustomSynchronizedAttributes()
        {
            return new List<IAttribute> { ChartLengthInSeconds, TimeFormat };
        }

        /// <inheritdoc />
        protected override IEnumerable<IAttribute> GetCustomAttributesCausingLayoutChange()
        {
            return Enumerable.Empty<IAttribute>();
        }

        /// <inheritdoc/>
        protected override void ExchangeCustomConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            lexicon.ExchangeConfiguration(container, lexicon.ChartLengthInSeconds, ChartLengthInSeconds, export);
            lexicon.ExchangeConfiguration(container, lexicon.AxisFormat, TimeFormat, export);

            // Update attribute intervals based on changed value exchanged during config import
            ChartLengthInSeconds.UpdateIntervalBasedOnCurrentValue();
        }

        private static IEnumAttribute<TimeFormat> CreateFormatAttribute()
        {
            var supportedTimeFormats = new Dictionary<TimeFormat, string>
                                   {
                                       { Controls.TimeFormat.Absolute, Strings.Absolute },
                                       { Controls.TimeFormat.Relative, Strings.Relative },
                                   };

            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("AxisConfiguration.Format"),
                supportedTimeFormats,
                Controls.TimeFormat.Relative);
        }

        private void InitializeDefaultValues()
        {
            // A new range handler is made for each instance, so a clone does not drive the range
            // of its source.
            _chartRangeHandler = new ChartRangeHandler(this);

            Label.CurrentValue = Strings.TimeLabel;
            Identifier.CurrentValue = Strings.TimeLabel;
            // The starting range is 0 to the default chart length, 0 to 20 seconds.
            Maximum = DefaultChartLengthInSeconds;
            Minimum = 0.0;
        }
    }
}
