namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface that provides access to Double type relative waveform data presented in <see cref="RelativeWaveform{Double}"/> as well as averaging data.
    /// </summary>
    public interface IDoubleRelativeWaveformAttribute : IAttribute, IRelativeWaveformAttribute<double>
    {
        /// <summary>
        /// Indicates whether or not the data in this attribute is being averaged
        /// </summary>
        bool IsAveraged { get; }

        /// <summary>
        /// Averages the data in the waveform based on the desired value for the denominator and skew. 
        /// </summary>
        /// <param name="desiredDenominator">Represents the total number of averaged cycles to maintain as data is appended to the attribute.For example, this is the total number of averaged accumulations be maintained for an averaged acquisition</param>
        /// <param name="currentDataToAveragedDataSkew">Skew between the new data and the averaged data to account for waveform drift between the new and averaged data.</param>
        void Average(int desiredDenominator, int currentDataToAveragedDataSkew);

        /// <summary>
        /// Duplicate the DoubleRelativeWaveformAttribute
        /// </summary>
        /// <returns>Duplicated DoubleRelativeWaveformAttribute</returns>
        IDoubleRelativeWaveformAttribute Duplicate();

        /// <summary>
        /// Resets the averages that are tracked for the current waveform attribute.
        /// </summary>
        void ResetAverage();
    }
}
