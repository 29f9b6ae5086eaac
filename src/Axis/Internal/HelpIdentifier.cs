/*
 * Holds string keys of the form "AxisConfiguration.<setting>", one for each axis setting: label,
 * auto scale, units, orientation, maximum, minimum, offset, index, format, scale kind and chart
 * length.
 */
namespace NationalInstruments.InstrumentFramework.Axis.Internal
{
    internal sealed class HelpIdentifier
    {
        /// <summary>
        /// These are const fields, so each value is copied into any assembly that references it at
        /// build time; changing a value means rebuilding those callers.
        /// </summary>
        public const string AxisConfigurationLabel = "AxisConfiguration.Label";
        public const string AxisConfigurationAutoScale = "AxisConfiguration.AutoScale";
        public const string AxisConfigurationUnits = "AxisConfiguration.Units";
        public const string AxisConfigurationOrientation = "AxisConfiguration.Orientation";
        public const string AxisConfigurationMaximum = "AxisConfiguration.Maximum";
        public const string AxisConfigurationMinimum = "AxisConfiguration.Minimum";
        public const string AxisConfigurationOffset = "AxisConfiguration.Offset";
        public const string AxisConfigurationIndex = "AxisConfiguration.Index";
        public const string AxisConfigurationFormat = "AxisConfiguration.Format";
        public const string AxisConfigurationScaleKind = "AxisConfiguration.ScaleKind";
        public const string AxisConfigurationChartLength = "AxisConfiguration.ChartLength";
    }
}
