using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AALCSharpWrapper;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A mechanism for finding the peaks in a given waveform.
    /// </summary>
    public static class PeakSearchUtilities
    {
        /// <summary>
        /// This value is hardcoded in AAL.
        /// </summary>
        private const int MinimumRequiredSampleCountForPeakDetectorWithExcursion = 3;
        /// <summary>
        /// A shared sentinel compared by reference, not by value, returned when a search finds no
        /// peak.
        /// </summary>
        internal static readonly SpectrumPoint PeakOutOfRangePoint = new SpectrumPoint(new Spectrum<double>(1), 0U);

        // using peak type values from AAL to make marshalling easier.
        private const int PeakTypePeak = 0;
        private const int PeakTypeValley = 1;

        /// <summary>
        /// Gets the nth highest peak in a waveform
        /// </summary>
        /// <param name="waveform"> The spectrum to look for peaks on </param>
        /// <param name="threshold"> Amplitude threshold </param>
        /// <param name="excursion"> Min 'distance' between a peak and valley for it to be a peak</param>
        /// <param name="start"> The start frequency of the area to look for peaks in </param>
        /// <param name="stop"> The stop frequency of the area to look for the peaks in</param>
        /// <param name="n"> The desired nth highest peak to retrieve. If the waveform has less than n peaks, the last peak will be returned</param>
        public static SpectrumPoint GetNthHighestPeak(
          Spectrum<double> waveform,
          double threshold,
          double excursion,
          double start,
          double stop,
          uint n)
        {
            IOrderedEnumerable<SpectrumPoint> source = GetAllPeaks(waveform, threshold, excursion)
              .Where<SpectrumPoint>((Func<SpectrumPoint, bool>)(spectrumPoint => start <= (double)spectrumPoint.Frequency && spectrumPoint.Frequency <= stop))
              .OrderByDescending<SpectrumPoint, double>((Func<SpectrumPoint, double>)(spectrumPoint => spectrumPoint.Level));
            
           // The index n is zero based, so n = 0 gives the highest peak; when n is past the end
           // the lowest peak in range is returned, and null when there is none.
           return source.ElementAtOrDefault<SpectrumPoint>((int)n) ?? source.LastOrDefault<SpectrumPoint>();
        }

        /// <summary>
        ///  Looks for a peak, according to the parameters contained in peakSearch
        /// </summary>
        /// <param name="waveform"> The waveform to look for peaks in </param>
        /// <param name="threshold"> Amplitude threshold </param>
        /// <param name="excursion"> Minimum 'distance' between peak and valley for it to be considered a peak </param>
        /// <param name="currentMarkerIndex"> The current marker index where the peaksearch is being initiated from. This value is irrelevant
        /// when peakSearch is set to look for the highest peak </param>
        /// <param name="currentMarkerLevel"> The current level where the peaksearch is being initiated from. This value is irrelevant when peakSearch
        /// is set to search for the next peak to the left or the next peak to the right</param>
        /// <param name="peakSearch"> Type of peak detection to use</param>
        /// <returns> The found peak's index in the waveform and its level </returns>
        public static SpectrumPoint GetPeak(
          Spectrum<double> waveform,
          double threshold,
          double excursion,
          int currentMarkerIndex,
          double currentMarkerLevel,
          PeakSearch peakSearch)
        {
            // None returns null rather than the sentinel, so callers must handle both.
            if (peakSearch == PeakSearch.None) return null;

            IList<SpectrumPoint> allPeaks = GetAllPeaks(waveform, threshold, excursion);
            if (peakSearch == PeakSearch.HighestPeak)
            {
                return allPeaks.OrderByDescending((Func<SpectrumPoint, double>)(peakPoint => peakPoint.Level)).FirstOrDefault() ?? PeakOutOfRangePoint;
            }

            if (peakSearch == PeakSearch.NextPeakLeft)
            {
                // Peaks come back in index order, so the last peak before the marker is the
                // nearest to its left.
                return allPeaks.Where((Func<SpectrumPoint, bool>)(peakPoint => (long)peakPoint.Index < (long)currentMarkerIndex)).LastOrDefault() ?? PeakOutOfRangePoint;
            }
            if (peakSearch == PeakSearch.NextHighestPeak)
            {
                // Only peaks strictly lower than the marker level qualify, so peaks of equal level
                // are skipped.
                return allPeaks.OrderByDescending((Func<SpectrumPoint, double>)(peakPoint => peakPoint.Level)).Where((Func<SpectrumPoint, bool>)(peakPoint => peakPoint.Level < currentMarkerLevel)).FirstOrDefault() ?? PeakOutOfRangePoint;
            }

            if (peakSearch == PeakSearch.NextPeakRight)
            {
                // The first peak after the marker index is the nearest to its right.
                var nextPeakRight = allPeaks.Where((Func<SpectrumPoint, bool>)(peakPoint => (long)peakPoint.Index > (long)currentMarkerIndex)).FirstOrDefault() ?? PeakOutOfRangePoint;
                return nextPeakRight;
            }

            return null;
        }

        /// <summary>
        /// Gets all of the Peaks in a waveform
        /// </summary>
        /// <param name="waveform"> The spectrum to look for peaks on </param>
        /// <param name="threshold"> Amplitude threshold </param>
        /// <param name="excursion"> Min 'distance' between a peak and valley for it to be a peak</param>
        public static IList<SpectrumPoint> GetAllPeaks(
          Spectrum<double> waveform,
          double threshold,
          double excursion)
        {
            // Waveforms with fewer than three samples return an empty list instead of calling the
            // detector.
            if (waveform.SampleCount < MinimumRequiredSampleCountForPeakDetectorWithExcursion)
            {
                return Enumerable.Empty<SpectrumPoint>().ToList<SpectrumPoint>();
            }

            double[] data = waveform.GetData();
            // The first call only counts peaks; arrays of that size are then filled by a second
            // call with the same arguments.
            int numPeaks = ExcursionPeakDetect(data, threshold, excursion, PeakTypePeak);
            int[] peakIndices = new int[numPeaks];
            double[] peakAmplitudes = new double[numPeaks];
            ExcursionPeakDetect(data, threshold, excursion, PeakTypePeak, peakIndices, peakAmplitudes);
            var result = new List<SpectrumPoint>(peakIndices.Length);
            for (int ii = 0; ii < peakIndices.Length; ii++)
            {
                result.Add(new SpectrumPoint(waveform, (uint)peakIndices[ii], peakAmplitudes[ii]));
            }

            return result;
        }

        /// <summary>
        /// Checks if the <see cref="SpectrumPoint"/> is the singleton instance invalid return value.
        /// </summary>
        /// <param name="spectrumPoint">Result of a peak search.</param>
        /// <returns>Return true if the <paramref name="spectrumPoint"/> is the singleton instance invalid return value.</returns>
        public static bool IsPeakOutOfRangePoint(SpectrumPoint spectrumPoint)
        {
            return spectrumPoint == PeakOutOfRangePoint;
        }

        private static int ExcursionPeakDetect(
          double[] samples,
          double threshold,
          double excursion,
          int peakType,
          int[] peakIndices = null,
          double[] peakAmplitudes = null)
        {
            var peakCount = 0;
            // Without output arrays a capacity of zero is passed, which makes the call count only.
            if(peakIndices != null)
            {
                peakCount = peakIndices.Length;
            }

            int count = 0;
            // A NaN threshold or excursion is passed as 0, and a NaN threshold also turns the
            // threshold flag off.
            SfpAalDll.ExcursionPeakDetector(samples, samples.Length,
                double.IsNaN(threshold) ? 0.0 : threshold,
                double.IsNaN(excursion) ? 0.0 : excursion,
                double.IsNaN(threshold) ? 0 : 1,
                peakType,
                peakIndices,
                peakAmplitudes,
                peakCount,
                ref count);
            return count;
        }
    }
}
