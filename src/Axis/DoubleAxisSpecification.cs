using System.Collections.Generic;

using NationalInstruments.Controls;

using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// Specification for a <see cref="DoubleAxisConfiguration"/>.
    /// </summary>
    public class DoubleAxisSpecification : AxisSpecification
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAxisSpecification"/> class.
        /// </summary>
        public DoubleAxisSpecification()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleAxisSpecification"/> class.
        /// </summary>
        /// <param name="index">The configuration index of the axis.</param>
        /// <param name="label">The label of the axis.</param>
        /// <param name="identifier">The unique identifier of the axis.</param>
        /// <param name="units">The units in which the axis is scaled.</param>
        /// <param name="supportedMetricPrefixes">The metric prefixes supported by the axis.</param>
        /// <param name="rangeAdjuster">Flags specifying how the axis should auto-scale.</param>
        /// <param name="orientation">The orientation of the axis.</param>
        /// <param name="scale">The scale kind for the axis. Defaults to <see cref="ScaleKind.Linear"/>.</param>
        public DoubleAxisSpecification(int index, string label, string identifier, Units units,
                IEnumerable<MetricPrefix> supportedMetricPrefixes, RangeAdjuster rangeAdjuster, System.Windows.Controls.Orientation orientation,
                ScaleKind scale = ScaleKind.Linear)
        {
            // The argument order differs from the DoubleAxisConfiguration constructor, where
            // orientation comes before the range adjuster.
            ConfigurationIndex = index;
            Label = label;
            Identifier = identifier;
            Orientation = orientation;
            Units = units;
            RangeAdjuster = rangeAdjuster;
            SupportedMetricPrefixes = supportedMetricPrefixes;
            Scale = scale;
        }

        /// <summary>
        /// Gets the flags specifying how the axis should auto-scale.
        /// </summary>
        public RangeAdjuster RangeAdjuster { get; }

        /// <summary>
        /// Gets the metric prefixes supported by the axis.
        /// </summary>
        public IEnumerable<MetricPrefix> SupportedMetricPrefixes { get; }

        /// <summary>
        /// Gets the scaling style of the axis.
        /// </summary>
        public ScaleKind Scale { get; }

        /// <inheritdoc />
        public override AxisConfiguration CreateAxisConfiguration()
        {
            // Each call builds a new configuration, so axes made from one specification share no
            // state.
            return new DoubleAxisConfiguration(ConfigurationIndex, Label, Identifier, Units, SupportedMetricPrefixes,
                Orientation, RangeAdjuster, Scale);
        }
    }
}
