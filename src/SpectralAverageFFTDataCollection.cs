using System;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class is used to collect the waveform data returned from an FFT operation.
    /// </summary>
    public class SpectralAverageFFTDataCollection
    {
        /// <summary>
        /// Starts at 1 so the single-argument ResetFFTAveraging gives a usable buffer size before
        /// any spectrum has been averaged.
        /// </summary>
        int _numberOfSamplesToAverage = 1;
        double[] _averagingBuffer = new double[0];
        double[] _fftAveragedBuffer = new double[0];
        int _averagingBufferIndex;
        int _numberOfAveragedFFTWaveforms;

        /// <summary>
        /// Occurs when ResetFFTAveraging is called
        /// </summary>
        public event EventHandler FFTAveragingReset;

        /// <summary>
        /// Gets the length of the internal buffer holding the raw spectrum data.
        /// </summary>
        public int Length
        {
            get
            {
                return _fftAveragedBuffer.Length;
            }
        }

        /// <summary>
        /// Gets the number of FFT's averaged together for averaging.
        /// </summary>
        public int NumberOfAveragedFFTWaveforms
        {
            get
            {
                return _numberOfAveragedFFTWaveforms;
            }
        }

        /// <summary>
        /// Returns the internal buffer holding the raw spectrum data.
        /// </summary>
        /// <returns>Averaged data</returns>
        public double[] GetRawData()
        {
            // Returns the live buffer, not a copy; the next ApplySpectralAverage overwrites it in
            // place or replaces it when resized.
            return _fftAveragedBuffer;
        }

        /// <summary>
        /// Averages this spectrum with the existing spectrum with a mode and a number of averages.
        /// </summary>
        /// <param name="fftDataCollection">The new spectrum to average in.</param>
        /// <param name="averagingMode">The method of averaging. Vector averaging is invalid for Spectrum.</param>
        /// <param name="currentNumberOfAverages">The number of averages.</param>
        public void ApplySpectralAverage(FFTDataCollection fftDataCollection, FFTAveragingMode averagingMode, int currentNumberOfAverages)
        {
            double[] fftData = fftDataCollection.GetRawData();

            bool numberOfSamplesToAverageChanged = false;
            // The averaging buffer holds currentNumberOfAverages spectra of fftData.Length points
            // each, for example 10 averages of 1024 points is 10240 doubles. It grows here when too
            // small and is rebuilt when the FFT length changes; fewer averages reuse the larger buffer.
            if (fftData.Length != _numberOfSamplesToAverage || currentNumberOfAverages * fftData.Length > _averagingBuffer.Length)
            {
                // The FFT length becomes the new number of samples to average, and the averaged
                // count starts again at zero.
                ResetFFTAveraging(fftData.Length, currentNumberOfAverages);
                numberOfSamplesToAverageChanged = true;
            }

            if (fftData.Length != _fftAveragedBuffer.Length)
            {
                // Keeps the output buffer matched to the incoming spectrum length, including when
                // it shrinks, which resetting the averaging buffer does not cover.
                Array.Resize(ref _fftAveragedBuffer, fftData.Length);
            }

            SfpAalFFT.ApplySpectralAverage(fftData,
                averagingMode,
                numberOfSamplesToAverageChanged,
                currentNumberOfAverages,
                ref _numberOfAveragedFFTWaveforms,
                ref _averagingBufferIndex,
                _averagingBuffer,
                _fftAveragedBuffer);
        }

        /// <summary>
        /// Reset the FFT Averaging buffer, keeping the current number of samples to average.
        /// </summary>
        /// <param name="currentNumberOfAverages">The new number of averages we want to collect</param>
        public void ResetFFTAveraging(int currentNumberOfAverages)
        {
            ResetFFTAveraging(_numberOfSamplesToAverage, currentNumberOfAverages);
        }

        /// <summary>
        /// Reset the FFT Averaging buffer when the user wants to capture new set of averages after adjusting the "NumberOfAverages"
        /// property. This method is also called inside the ApplySpectralAverage method when the averaging buffer
        /// is too small for the new FFT length and number of averages, and resizes the internal _averagingBuffer.
        /// </summary>
        /// <param name="numberOfSamplesToAverage">The number of samples to averager, based on the current FFT length</param>
        /// <param name="currentNumberOfAverages">The new number of averages we want to collect</param>
        public void ResetFFTAveraging(int numberOfSamplesToAverage, int currentNumberOfAverages)
        {
            _numberOfSamplesToAverage = numberOfSamplesToAverage;
            // This product is the size of the circular buffer; it is not checked for overflow or
            // for negative inputs.
            int newSizeOfCircularArray = _numberOfSamplesToAverage * currentNumberOfAverages;

            // Get the averageing buffer again with the new number of samples to average
            Array.Resize(ref _averagingBuffer, newSizeOfCircularArray);
            // The buffer index is left as it is; only the averaged count is cleared.
            _numberOfAveragedFFTWaveforms = 0;

            // Raised after the buffer has been resized, so handlers see the new state.
            FFTAveragingReset?.Invoke(this, EventArgs.Empty);
        }
    }
}
