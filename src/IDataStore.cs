using System.Collections.Generic;
namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An interface that captures waveform data.
    /// </summary>
    public interface IDataStore
    {
        /// <summary>
        /// An indicator that waveform data can be captured.
        /// </summary>
        bool CanCapture
        {
            // Callers check this before calling AppendData; the interface alone does not say what
            // happens if they append when it is false.
            get;
        }

        /// <summary>
        /// Captures waveform data.
        /// </summary>
        void AppendData(IList<AnalogWaveform<double>> newData);

        /// <summary>
        /// Returns an enumerable of <see cref="IData" /> that include the
        /// names and values for the attribute list entries for each of the selected channels.
        /// </summary>
        /// <returns>An enumerable of <see cref="IData" />.</returns>
        IEnumerable<IData> GetDataItems();
    }
}
