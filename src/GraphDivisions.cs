namespace NationalInstruments.InstrumentFramework
{
    using NationalInstruments.InstrumentFramework.Controls;

    /// <summary>
    /// A class containing information about a graph's divisions.
    /// </summary>
    public sealed class GraphDivisions : IDivisionInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphDivisions"/> class.
        /// </summary>
        /// <param name="horizontalDivisions">The number of horizontal divisions in the graph.</param>
        /// <param name="verticalDivisions">The number of vertical divisions in the graph.</param>
        public GraphDivisions(double horizontalDivisions, double verticalDivisions)
        {
            // Both counts are stored as given, with no range check. They are also settable after
            // construction.
            this.HorizontalDivisions = horizontalDivisions;
            this.VerticalDivisions = verticalDivisions;
        }

        /// <summary>Gets or sets the number of horizontal divisions in a graph.</summary>
        public double HorizontalDivisions { get; set; }

        /// <summary>Gets or sets the number of vertical divisions in a graph.</summary>
        public double VerticalDivisions { get; set; }
    }
}
