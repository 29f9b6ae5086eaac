namespace NationalInstruments.InstrumentFramework.AALCSharpWrapper
{
    using SfpAal;

    /// <summary>
    /// Calls the analysis library and throws its error codes as <see cref="SfpAalException"/>.
    /// </summary>
    internal static class SfpAalDll
    {
        /// <summary>
        /// Computes the one-sided magnitude (volts RMS) and phase spectrum of a windowed time signal.
        /// </summary>
        public static void FFTSpectrumMagPhase(double[] timeSignal, int timeSignalSize, int window, double windowParameter, int rmsScaling, int magnitudeInDecibels, int unwrapPhase, int phaseInDegrees, double[] magnitude, double[] phase, ref int spectrumSize)
        {
            Check(Spectra.FFTSpectrumMagPhase(timeSignal, timeSignalSize, window, windowParameter, rmsScaling, magnitudeInDecibels, unwrapPhase, phaseInDegrees, magnitude, phase, ref spectrumSize));
        }

        /// <summary>
        /// Adds a spectrum to the averaging buffer and writes the RMS or peak-hold average.
        /// </summary>
        public static void SpectralAverage(double[] spectrum, int spectrumSize, int resetAveraging, int averagingMode, double[] averagingBuffer, int numberOfAverages, ref int numberOfAveraged, ref int bufferIndex, double[] averagedSpectrum)
        {
            Check(Spectra.SpectralAverage(spectrum, spectrumSize, resetAveraging, averagingMode, averagingBuffer, numberOfAverages, ref numberOfAveraged, ref bufferIndex, averagedSpectrum));
        }

        /// <summary>
        /// Finds the peaks that stand out by the excursion and, if on, reach the threshold.
        /// </summary>
        public static void ExcursionPeakDetector(double[] samples, int sampleCount, double threshold, double excursion, int useThreshold, int peakType, int[] peakIndices, double[] peakAmplitudes, int capacity, ref int peakCount)
        {
            Check(PeakDetector.ExcursionPeakDetector(samples, sampleCount, threshold, excursion, useThreshold, peakType, peakIndices, peakAmplitudes, capacity, ref peakCount));
        }

        /// <summary>
        /// Fills a linear ramp from first to last.
        /// </summary>
        public static void Ramp(int count, double first, double last, double[] ramp)
        {
            Check(Ramps.Ramp(count, first, last, ramp));
        }

        /// <summary>
        /// Fills a linear or logarithmic ramp from first to last.
        /// </summary>
        public static void RampWithRampType(int count, double first, double last, int endValueMode, int rampType, double[] ramp)
        {
            Check(Ramps.RampWithRampType(count, first, last, endValueMode, rampType, ramp));
        }

        private static void Check(int errorCode)
        {
            if (errorCode != ErrorCodes.Success)
            {
                throw new SfpAalException(errorCode, ErrorCodes.GetMessage(errorCode));
            }
        }
    }
}
