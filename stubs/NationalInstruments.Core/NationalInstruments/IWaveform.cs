// Stand-in for NationalInstruments.IWaveform of the maker's common data types.
namespace NationalInstruments
{
    /// <summary>
    /// A waveform whose samples can be made read-only.
    /// </summary>
    public interface IWaveform
    {
        /// <summary>
        /// Gets whether the samples are read-only.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Makes the samples read-only.
        /// </summary>
        void MakeSamplesReadOnly();
    }
}
