// Stands in for the native analysis library: the windowed spectrum and spectral averaging.
using System;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace SfpAal
{
    /// <summary>
    /// Computes windowed spectra and averages them.
    /// </summary>
    public static class Spectra
    {
        private const int RmsAveraging = 0;

        /// <summary>
        /// Cosine-sum coefficients a0, a1, ... of each window, indexed by its constant:
        /// w[n] = a0 - a1 cos(2πn/N) + a2 cos(4πn/N) - ...
        /// </summary>
        private static readonly double[][] _windowCoefficients =
        {
            // 0: rectangular
            new[] { 1.0 },
            // 1: Hanning
            new[] { 0.5, 0.5 },
            // 2: Hamming
            new[] { 0.54, 0.46 },
            // 3: Blackman-Harris, three terms
            new[] { 0.42323, 0.49755, 0.07922 },
            // 4: exact Blackman
            new[] { 7938.0 / 18608.0, 9240.0 / 18608.0, 1430.0 / 18608.0 },
            // 5: Blackman
            new[] { 0.42, 0.5, 0.08 },
            // 6: flat top
            new[] { 0.21557895, 0.41663158, 0.277263158, 0.083578947, 0.006947368 },
            // 7: Blackman-Harris, four terms
            new[] { 0.35875, 0.48829, 0.14128, 0.01168 },
            // 8: Blackman-Harris, seven terms
            new[] { 0.27105140069342, 0.43329793923448, 0.21812299954311, 0.06592544638803, 0.01081174209837, 0.00077658482522, 0.00001388721735 },
            // 9: low sidelobe (Nuttall's minimum four-term window)
            new[] { 0.3635819, 0.4891775, 0.1365995, 0.0106411 },
        };

        /// <summary>
        /// Computes the one-sided magnitude and phase spectrum of a windowed time signal: (size + 1) / 2 bins from
        /// 0 Hz up to below the Nyquist frequency, magnitudes in volts RMS corrected for the window's gain, phases in
        /// radians.
        /// </summary>
        /// <param name="timeSignal">The samples.</param>
        /// <param name="timeSignalSize">The number of samples to use.</param>
        /// <param name="window">The window constant, 0 to 9.</param>
        /// <param name="windowParameter">0: none of the windows takes a parameter.</param>
        /// <param name="rmsScaling">1: magnitudes in volts RMS, as the framework asks.</param>
        /// <param name="magnitudeInDecibels">0: linear magnitudes, as the framework asks.</param>
        /// <param name="unwrapPhase">0: phases within ±π, as the framework asks.</param>
        /// <param name="phaseInDegrees">0: phases in radians, as the framework asks.</param>
        /// <param name="magnitude">Receives the magnitudes.</param>
        /// <param name="phase">Receives the phases.</param>
        /// <param name="spectrumSize">Receives the number of bins.</param>
        /// <returns>An error code.</returns>
        public static int FFTSpectrumMagPhase(double[] timeSignal, int timeSignalSize, int window, double windowParameter, int rmsScaling, int magnitudeInDecibels, int unwrapPhase, int phaseInDegrees, double[] magnitude, double[] phase, ref int spectrumSize)
        {
            double[] coefficients = _windowCoefficients[window];
            var samples = new Complex[timeSignalSize];
            double windowSum = 0.0;
            for (int n = 0; n < timeSignalSize; n++)
            {
                double w = 0.0;
                for (int k = 0; k < coefficients.Length; k++)
                {
                    double sign = k % 2 == 0 ? 1.0 : -1.0;
                    w += sign * coefficients[k] * Math.Cos(2.0 * Math.PI * k * n / timeSignalSize);
                }

                windowSum += w;
                samples[n] = new Complex(timeSignal[n] * w, 0.0);
            }

            if (timeSignalSize > 0)
            {
                Fourier.Forward(samples, FourierOptions.NoScaling);
            }

            spectrumSize = (timeSignalSize + 1) / 2;
            for (int bin = 0; bin < spectrumSize; bin++)
            {
                // A sine of peak amplitude A on a bin gives A / sqrt(2); 0 Hz gives its level as it is.
                double scale = bin == 0 ? 1.0 : Math.Sqrt(2.0);
                magnitude[bin] = scale * samples[bin].Magnitude / windowSum;
                phase[bin] = samples[bin].Phase;
            }

            return ErrorCodes.Success;
        }

        /// <summary>
        /// Puts a spectrum into the circular averaging buffer and averages the spectra it holds, up to
        /// numberOfAverages of the latest ones.
        /// </summary>
        /// <param name="spectrum">The new spectrum.</param>
        /// <param name="spectrumSize">The number of bins.</param>
        /// <param name="resetAveraging">Nonzero to drop the spectra averaged so far.</param>
        /// <param name="averagingMode">0: root mean square; 1: peak hold, the largest value of each bin.</param>
        /// <param name="averagingBuffer">Holds numberOfAverages spectra of spectrumSize bins, kept between calls.</param>
        /// <param name="numberOfAverages">How many spectra are averaged.</param>
        /// <param name="numberOfAveraged">The number of spectra in the buffer, kept between calls.</param>
        /// <param name="bufferIndex">The slot the next spectrum goes to, kept between calls.</param>
        /// <param name="averagedSpectrum">Receives the averaged spectrum.</param>
        /// <returns>An error code.</returns>
        public static int SpectralAverage(double[] spectrum, int spectrumSize, int resetAveraging, int averagingMode, double[] averagingBuffer, int numberOfAverages, ref int numberOfAveraged, ref int bufferIndex, double[] averagedSpectrum)
        {
            if (resetAveraging != 0)
            {
                numberOfAveraged = 0;
                bufferIndex = 0;
            }

            // The number of averages may have shrunk since the last call.
            bufferIndex %= numberOfAverages;
            Array.Copy(spectrum, 0, averagingBuffer, bufferIndex * spectrumSize, spectrumSize);
            bufferIndex = (bufferIndex + 1) % numberOfAverages;
            numberOfAveraged = Math.Min(numberOfAveraged + 1, numberOfAverages);

            for (int bin = 0; bin < spectrumSize; bin++)
            {
                double result = averagingMode == RmsAveraging ? 0.0 : double.NegativeInfinity;
                // The latest numberOfAveraged spectra lie in the slots just before bufferIndex.
                for (int age = 1; age <= numberOfAveraged; age++)
                {
                    int slot = (bufferIndex - age + numberOfAverages) % numberOfAverages;
                    double value = averagingBuffer[slot * spectrumSize + bin];
                    result = averagingMode == RmsAveraging ? result + value * value : Math.Max(result, value);
                }

                averagedSpectrum[bin] = averagingMode == RmsAveraging ? Math.Sqrt(result / numberOfAveraged) : result;
            }

            return ErrorCodes.Success;
        }
    }
}
