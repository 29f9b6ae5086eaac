namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The number of divisions a graph's grid has along each axis.
    /// </summary>
    public interface IDivisionInformation
    {
        /// <summary>
        /// Gets the number of horizontal divisions.
        /// </summary>
        double HorizontalDivisions { get; }

        /// <summary>
        /// Gets the number of vertical divisions.
        /// </summary>
        double VerticalDivisions { get; }
    }
}
