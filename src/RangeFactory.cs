using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A factory class for creating IRange instances.
    /// </summary>
    public static class RangeFactory
    {
        /// <summary>
        /// Creates a range of doubles.
        /// </summary>
        /// <param name="minimum">The minimum value of the range.</param>
        /// <param name="maximum">The maximum value of the range.</param>
        /// <param name="units">The units associated with the range.</param>
        /// <param name="description">A description of the range for display in one or more UIs.</param>
        public static IRange CreateDoubleRange(double minimum, double maximum, IUnits units, string description = null)
        {
            // Only the description differs between a fixed range and an auto range; both build the
            // same range type.
            var autoRange = false;
            if (string.IsNullOrEmpty(description))
            {
                // The default label is the maximum scaled by the unit multiplier, followed by the
                // unit text. For example, 0.5 with a multiplier of 1000 and "mV" gives "500 mV".
                // units must not be null here.
                description = maximum * units.ValueMultiplier + " " + units.FormattedUnits;
            }

            return CreateRange(minimum, maximum, units, autoRange, description);
        }

        /// <summary>
        /// Creates a range that will be auto-ranged.
        /// </summary>
        /// <param name="minimum">The minimum value of the range.</param>
        /// <param name="maximum">The maximum value of the range.</param>
        /// <param name="units">The units associated with the range.</param>
        /// <param name="description">A description of the range for display in one or more UIs.</param>
        public static IRange CreateAutoRange(double minimum, double maximum, IUnits units, string description = null)
        {
            var autoRange = true;
            if (string.IsNullOrEmpty(description))
            {
                // An auto range with no description gets the localized Auto label, not a number.
                description = Strings.Auto;
            }

            return CreateRange(minimum, maximum, units, autoRange, description);
        }

        /// <summary>
        /// The range is stored exactly as given; minimum is not checked against maximum.
        /// </summary>
        private static IRange CreateRange(double minimum, double maximum, IUnits units, bool autoRange, string description)
        {
            return new Internal.Range
            {
                Minimum = minimum,
                Maximum = maximum,
                Units = units,
                AutoRange = autoRange,
                Description = description,
            };
        }
    }
}
