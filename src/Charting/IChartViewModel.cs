namespace NationalInstruments.InstrumentFramework.Charting
{
    /// <summary>
    /// One chart of a composite chart, showing the plots of one measurement type against its Y axis.
    /// </summary>
    public interface IChartViewModel
    {
        /// <summary>
        /// Gets the label of the chart's Y axis, its measurement type with units.
        /// </summary>
        string AxisLabel { get; }

        /// <summary>
        /// Gets whether the chart has plots to show.
        /// </summary>
        bool IsInUse { get; }

        /// <summary>
        /// Adds the chart's axis settings to a tier two.
        /// </summary>
        void AddAxisConfigurationViewModelAttributesForTierTwo(TierTwoViewModelAttributeBuilder builder);

        /// <summary>
        /// Tells whether a measurement type with units belongs on this chart.
        /// </summary>
        bool DoesMeasurementTypeMatchAxisLabel(string baseMeasurementTypeWithUnits);

        /// <summary>
        /// Tells whether the chart holds any data.
        /// </summary>
        bool DoesChartContainData();

        /// <summary>
        /// Gets the time of the chart's latest data, in seconds.
        /// </summary>
        double GetLatestChartDataTimeAsDouble();

        /// <summary>
        /// Gets the time of the chart's earliest data, in seconds.
        /// </summary>
        double GetEarliestChartDataTimeAsDouble();
    }
}
