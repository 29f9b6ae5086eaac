using NationalInstruments.Core;
namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for double array attributes.
    /// </summary>
    public interface IDoubleArrayAttribute : IArrayAttribute<double>, IReferenceAttribute<double[]>
    {
        /// <summary>
        /// Returns the minimum the attribute is in units of double
        /// </summary>
        double Minimum { get; }

        /// <summary>
        /// Returns the maximum the attribute is in units of double
        /// </summary>
        double Maximum { get; }

        /// <summary>
        /// Returns the interval the attribute steps in units of double
        /// </summary>
        double Interval { get; }

        /// <summary>
        /// Returns the <see cref="IUnits"/> of the attributes in string form
        /// </summary>
        IUnits Units { get; }

        /// <summary>
        /// Returns the formatter of the values within the array
        /// </summary>
        INumericValueFormatter ValueFormatter { get; }

        /// <summary>
        /// Returns the value in string form
        /// </summary>
        string[] FormattedValue { get; }

        /// <summary>
        /// Returns the current value in string form along with the associated unit string
        /// </summary>
        string[] FormattedValueWithUnits { get; }

        /// <summary>
        /// Returns the current value and associated unit string from a given range
        /// </summary>
        /// <param name="startIndex">the start index</param>
        /// <param name="count">the number of values to return</param>
        /// <returns>A collection of values in string form as well as the associated unit string</returns>
        string[] GetFormattedValuesWithUnitsForRange(int startIndex, int count);

        /// <summary>
        /// Updates the double range and value of the attribute
        /// </summary>
        /// <param name="value">the new value</param>
        /// <param name="minimum">the new minimum</param>
        /// <param name="maximum">the new maximum</param>
        /// <param name="units"><see cref="IUnits"/> the attribute should be in</param>
        void UpdateRangeAndValue(double[] value, double minimum, double maximum, IUnits units);
    }
}
