namespace NationalInstruments.InstrumentFramework
{
    using System.ComponentModel;

    /// <summary>
    /// Represents an array attribute type for view specific implementations.
    /// </summary>
    public interface IArrayViewModelAttribute : IViewModelAttribute, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the formatted values with units.
        /// </summary>
        string[] FormattedValueWithUnits { get; }

        /// <summary>
        /// Gets the number of elements in the array.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the formatted values with units for the specified range.
        /// </summary>
        /// <param name="startIndex">The index of the first element.</param>
        /// <param name="count">The number of elements.</param>
        /// <returns>The formatted values with units.</returns>
        string[] GetFormattedValueWithUnitsForRange(int startIndex, int count);
    }
}
