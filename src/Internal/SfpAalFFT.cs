/*
 * Turns a sampled time signal into an amplitude spectrum and averages successive spectra, both
 * through the SfpAalDll wrapper. Two lookup tables translate the window and averaging-mode enums
 * into the integer codes the wrapper takes. ComputeFFT fills a caller-owned array with one
 * amplitude per bin in the requested units. ApplySpectralAverage folds one spectrum into running
 * state that the caller keeps between calls.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal static class SfpAalFFT
    {
        /// <summary>
        /// A window missing from this table makes ComputeFFT throw KeyNotFoundException before the
        /// wrapper is called.
        /// </summary>
        private static readonly IDictionary<FFTWindow, int> _sfpAalConstantsForWindows = new Dictionary<FFTWindow, int>()
            { 
                { FFTWindow.Rectangular, 0 }, 
                { FFTWindow.Hanning, 1 }, 
                { FFTWindow.Hamming, 2 }, 
                { FFTWindow.BlackmanHarris, 3 }, 
                { FFTWindow.ExactBlackman, 4 }, 
                { FFTWindow.Blackman, 5 }, 
                { FFTWindow.FlatTop, 6 }, 
                { FFTWindow.FourTermBHarris, 7 }, 
                { FFTWindow.SevenTermBHarris, 8 }, 
                { FFTWindow.LowSidelobe, 9 }
            };

        /// <summary>
        /// Only Max and RMS have codes. Any other mode throws KeyNotFoundException at the lookup in
        /// ApplySpectralAverage, which sits outside the try block and so is not swallowed.
        /// </summary>
        private static readonly IDictionary<FFTAveragingMode, int> _sfpAalConstantsForAveragingMode = new Dictionary<FFTAveragingMode, int>()
            {
                { FFTAveragingMode.Max, 1 },
                { FFTAveragingMode.RMS, 0 }
            };

        private const double HanningCorrectionFactor = 0.5;
        private const int DontResetAveraging = 0;
        private const int ResetAveraging = 1;

        /// <summary>
        /// Computes a fast Fourier transform based on the specified time-signal data.
        /// </summary>
        public static void ComputeFFT(double[] timeSigData, FFTWindow window, Units convertTo, double sampleRate, double range, double resistance, ref double[] fftData)
        {
            int timeSigSize = timeSigData.Length;
            // Bin spacing in hertz, used by the unit conversion; for example, 1000 samples per
            // second over 500 samples gives 2 Hz per bin.
            double deltaFreq = sampleRate / timeSigSize;
            double[] spectrumMag = new double[timeSigSize];
            double[] spectrumPhase = new double[timeSigSize];
            int spectrumSize = 0;

            // Generate the spectrum data and store it in spectrumMag
            AALCSharpWrapper.SfpAalDll.FFTSpectrumMagPhase(timeSigData, timeSigData.Length, _sfpAalConstantsForWindows[window], 0.0, 1, 0, 0, 0, spectrumMag, spectrumPhase, ref spectrumSize);

            // Both buffers are sized to the input length. spectrumSize, set by reference, is the
            // count the wrapper reports, and fftData is resized to exactly that.
            Array.Resize(ref fftData, spectrumSize);

            // Convert the amplitude values from VoltsRMS to the desired units
            for (int index = 0; index < spectrumSize; index++)
            {
                fftData[index] = UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, convertTo, spectrumMag[index], range, resistance, deltaFreq);
            }
        }

        /// <summary>
        /// Computes the averaged spectrum based on the specified fftdata.
        /// </summary>
        public static void ApplySpectralAverage(double[] fftData, FFTAveragingMode averagingMode, bool resetAveraging, int numberOfAverages, ref int numberOfAveragedWaveforms, ref int averagingBufferIndex, double[] waveformBuffer, double[] fftAveragedData)
        {
            int aalConstant = _sfpAalConstantsForAveragingMode[averagingMode];

            try
            {
                // numberOfAveragedWaveforms and averagingBufferIndex are passed by reference so
                // the wrapper can advance them, and the caller hands them, with waveformBuffer, to
                // the next call.
                AALCSharpWrapper.SfpAalDll.SpectralAverage(
                    fftData,
                    fftData.Length,
                    resetAveraging ? ResetAveraging : DontResetAveraging,
                    aalConstant,
                    waveformBuffer,
                    numberOfAverages,
                    ref numberOfAveragedWaveforms,
                    ref averagingBufferIndex,
                    fftAveragedData);
            }
            catch (Exception exception) when (ExceptionHelper.ShouldExceptionBeCaught(exception))
            {
                // We don't want any Dialog if the SpecAverage was not performed successfully.
                // Therefore we swallow the exception.
            }
        }
    }
}
