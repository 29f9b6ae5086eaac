/*
 * Tests the spectrum path from synthetic sines to measured levels. Sine builds the samples,
 * FFTDataCollection turns them into bin arrays, and the arrays feed level checks, window
 * comparisons, averaging in SpectralAverageFFTDataCollection and peak searches over
 * Spectrum<double>. The peak searches run on the hand-built nine-point spectrum from FourPeaks, so
 * expected indexes and levels can be read straight off its values. The tests share only the
 * constants; each one builds its own collections and averages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AALCSharpWrapper;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class SpectrumAnalysisTests
    {
        /// <summary>
        /// With 1000 samples at 10000 Hz the bins are 10 Hz apart, so bin k sits at k × 10 Hz: 1250
        /// Hz is bin 125 and 2000 Hz is bin 200.
        /// </summary>
        private const int SampleCount = 1000;
        private const double SampleRate = 10000.0;
        private const double BinWidth = SampleRate / SampleCount;

        /// <summary>
        /// Sample n is A·sin(2πfn/fs); a frequency that is a multiple of BinWidth fits a whole
        /// number of cycles into the 1000 samples (1250 Hz gives 125), so its energy falls on one
        /// bin.
        /// </summary>
        private static double[] Sine(double amplitude, double frequency)
        {
            return Enumerable.Range(0, SampleCount)
                .Select(n => amplitude * Math.Sin(2.0 * Math.PI * frequency * n / SampleRate))
                .ToArray();
        }

        /// <summary>
        /// Array.IndexOf returns the first index holding the maximum, so on a tie the lowest bin
        /// wins.
        /// </summary>
        private static int HighestBin(double[] spectrum)
        {
            return Array.IndexOf(spectrum, spectrum.Max());
        }

        [Fact]
        public void SineSpectrumPeaksAtItsFrequencyInTheUnitsAsked()
        {
            const double amplitude = 2.0;
            const double frequency = 1250.0;
            var fft = new FFTDataCollection(Sine(amplitude, frequency), FFTWindow.Hanning, Units.Dbm, SampleRate, 10.0);
            // Setting FrequencyIncrement to the bin width is what lets the asserts below expect
            // Frequency to equal Index × 10 Hz.
            var spectrum = Spectrum<double>.FromArray1D(fft.GetRawData());
            spectrum.FrequencyIncrement = BinWidth;

            // The NaN threshold is used throughout wherever no level cut is wanted; the marker
            // index and level of zero do not matter for HighestPeak.
            var peak = PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 0, 0.0, PeakSearch.HighestPeak);

            // 1000 real samples give 500 bins, half the sample count.
            Assert.Equal(SampleCount / 2, fft.Length);
            Assert.Equal(frequency, peak.Frequency, 9);
            // 1250 Hz / 10 Hz = bin 125.
            Assert.Equal((uint)(frequency / BinWidth), peak.Index);
            // A sine of peak amplitude A is A / sqrt(2) volts RMS, taken into dBm over the 50 ohms FFTDataCollection uses.
            double voltsRms = amplitude / Math.Sqrt(2.0);
            // For A = 2: Vrms² = 2, 2 / 50 = 0.04 W, 10·log10(0.04) ≈ −13.98 dBW, and +30 gives
            // about 16.02 dBm.
            Assert.Equal(10.0 * Math.Log10(voltsRms * voltsRms / 50.0) + 30.0, peak.Level, 6);
        }

        [Fact]
        public void EveryWindowKeepsTheLevelOfASineOnABinAndSpreadsItToItsNeighboursItsOwnWay()
        {
            var neighbourLevels = new List<double>();
            // The list is filled in Enum.GetValues order, so indexing it by (int)window below
            // holds only while the FFTWindow values run 0, 1, 2… without gaps.
            foreach (FFTWindow window in Enum.GetValues(typeof(FFTWindow)))
            {
                // A 3 V peak sine at 2000 Hz falls exactly on bin 200.
                var fft = new FFTDataCollection(Sine(3.0, 2000.0), window, Units.VoltsRMS, SampleRate, 10.0).GetRawData();
                Assert.Equal(200, HighestBin(fft));
                // Every window must report the same 3/√2 ≈ 2.1213 V RMS on the bin, so each
                // window's gain is corrected for.
                Assert.Equal(3.0 / Math.Sqrt(2.0), fft[200], 9);
                // The ratio is rounded to 6 places so that two windows count as the same in
                // Distinct only when they genuinely match.
                neighbourLevels.Add(Math.Round(fft[201] / fft[200], 6));
            }

            // What reaches the next bin tells the windows apart: nothing without a window, half under Hanning.
            Assert.Equal(neighbourLevels.Count, neighbourLevels.Distinct().Count());
            Assert.Equal(0.0, neighbourLevels[(int)FFTWindow.Rectangular]);
            Assert.Equal(0.5, neighbourLevels[(int)FFTWindow.Hanning]);
        }

        [Fact]
        public void ASineBetweenBinsLosesLevelAsItsWindowShapes()
        {
            // 2005 Hz lies half way between the bins at 2000 and 2010 Hz.
            double rms = 3.0 / Math.Sqrt(2.0);
            // 2005 Hz is bin 200.5, the worst case for scalloping loss.
            var rectangular = new FFTDataCollection(Sine(3.0, 2005.0), FFTWindow.Rectangular, Units.VoltsRMS, SampleRate, 10.0).GetRawData();
            var flatTop = new FFTDataCollection(Sine(3.0, 2005.0), FFTWindow.FlatTop, Units.VoltsRMS, SampleRate, 10.0).GetRawData();

            // Without a window the level at half a bin off is the Dirichlet kernel's, 1 / (N sin(pi / 2N)).
            double dirichletAtHalfBin = 1.0 / (SampleCount * Math.Sin(Math.PI / (2.0 * SampleCount)));
            Assert.Equal(rms * dirichletAtHalfBin, rectangular.Max(), 2);
            // The flat-top window keeps the full RMS level to two decimals even half a bin off.
            Assert.Equal(rms, flatTop.Max(), 2);
        }

        [Fact]
        public void RmsAveragingOfTwoSpectraAndTheOldestDropsOut()
        {
            // Amplitudes 1, 3 and 5 at 1000 Hz all land on bin 100, with RMS levels of about
            // 0.7071, 2.1213 and 3.5355 V.
            var first = new FFTDataCollection(Sine(1.0, 1000.0), FFTWindow.Hanning, Units.VoltsRMS, SampleRate, 10.0);
            var second = new FFTDataCollection(Sine(3.0, 1000.0), FFTWindow.Hanning, Units.VoltsRMS, SampleRate, 10.0);
            var third = new FFTDataCollection(Sine(5.0, 1000.0), FFTWindow.Hanning, Units.VoltsRMS, SampleRate, 10.0);
            var average = new SpectralAverageFFTDataCollection();

            // The last argument is the number of spectra to average; two are kept here.
            average.ApplySpectralAverage(first, FFTAveragingMode.RMS, 2);
            average.ApplySpectralAverage(second, FFTAveragingMode.RMS, 2);

            Assert.Equal(2, average.NumberOfAveragedFFTWaveforms);
            Assert.Equal(first.Length, average.Length);
            double m1 = first.GetRawData()[100], m2 = second.GetRawData()[100], m3 = third.GetRawData()[100];
            // (0.5 + 4.5) / 2 = 2.5, so the RMS average at bin 100 is √2.5 ≈ 1.5811 V.
            Assert.Equal(Math.Sqrt((m1 * m1 + m2 * m2) / 2.0), average.GetRawData()[100], 9);

            // A third spectrum in a two-deep average pushes out the first.
            average.ApplySpectralAverage(third, FFTAveragingMode.RMS, 2);

            Assert.Equal(2, average.NumberOfAveragedFFTWaveforms);
            // (4.5 + 12.5) / 2 = 8.5, so the average becomes √8.5 ≈ 2.9155 V while the count stays
            // at 2.
            Assert.Equal(Math.Sqrt((m2 * m2 + m3 * m3) / 2.0), average.GetRawData()[100], 9);
        }

        [Fact]
        public void PeakHoldKeepsEachBinsHighestValue()
        {
            // 500 Hz and 3000 Hz fall on bins 50 and 300, and with no window each sine stays on
            // its own bin.
            var low = new FFTDataCollection(Sine(1.0, 500.0), FFTWindow.Rectangular, Units.VoltsRMS, SampleRate, 10.0);
            var high = new FFTDataCollection(Sine(4.0, 3000.0), FFTWindow.Rectangular, Units.VoltsRMS, SampleRate, 10.0);
            var average = new SpectralAverageFFTDataCollection();

            average.ApplySpectralAverage(low, FFTAveragingMode.Max, 4);
            average.ApplySpectralAverage(high, FFTAveragingMode.Max, 4);

            var held = average.GetRawData();
            Assert.Equal(low.GetRawData()[50], held[50], 12);
            Assert.Equal(high.GetRawData()[300], held[300], 12);
            // A 1 V peak sine held at bin 50 reads 1/√2 ≈ 0.7071 V RMS.
            Assert.Equal(1.0 / Math.Sqrt(2.0), held[50], 9);
        }

        [Fact]
        public void MoreAveragesThanTheBufferHoldsStartTheAveragingAgain()
        {
            var first = new FFTDataCollection(Sine(1.0, 1000.0), FFTWindow.Hanning, Units.VoltsRMS, SampleRate, 10.0);
            var second = new FFTDataCollection(Sine(3.0, 1000.0), FFTWindow.Hanning, Units.VoltsRMS, SampleRate, 10.0);
            var average = new SpectralAverageFFTDataCollection();
            var resets = 0;
            // Each FFTAveragingReset event is counted so the asserts can tell how often the
            // average started over.
            average.FFTAveragingReset += (sender, args) => resets++;

            average.ApplySpectralAverage(first, FFTAveragingMode.RMS, 2);
            // Going from 2 to 8 averages leaves two resets across the two calls and only the
            // second spectrum in the average.
            average.ApplySpectralAverage(second, FFTAveragingMode.RMS, 8);

            Assert.Equal(2, resets);
            Assert.Equal(1, average.NumberOfAveragedFFTWaveforms);
            Assert.Equal(second.GetRawData()[100], average.GetRawData()[100], 12);

            // A shorter spectrum is not averaged with the longer ones before it.
            var shorter = new FFTDataCollection(Sine(5.0, 1000.0).Take(SampleCount / 2).ToArray(), FFTWindow.Hanning, Units.VoltsRMS, SampleRate / 2, 10.0);
            average.ApplySpectralAverage(shorter, FFTAveragingMode.RMS, 8);

            Assert.Equal(3, resets);
            Assert.Equal(1, average.NumberOfAveragedFFTWaveforms);
            // After the reset the average is exactly the shorter spectrum, bin for bin.
            Assert.Equal(shorter.GetRawData(), average.GetRawData());
        }

        // Peaks at indexes 1 (5), 3 (3), 5 (8) and 7 (6), at 100 Hz plus 10 Hz an index.
        private static Spectrum<double> FourPeaks()
        {
            // The end points are zero so that only indexes 1, 3, 5 and 7 are local maxima.
            var spectrum = Spectrum<double>.FromArray1D(new[] { 0.0, 5.0, 1.0, 3.0, 0.0, 8.0, 2.0, 6.0, 0.0 });
            // Index i lies at 100 + 10i Hz: the peaks are at 110, 130, 150 and 170 Hz.
            spectrum.StartFrequency = 100.0;
            spectrum.FrequencyIncrement = 10.0;
            return spectrum;
        }

        [Fact]
        public void NthHighestPeakWithinTheFrequencyRange()
        {
            var spectrum = FourPeaks();

            // The last argument counts from zero: ranked by level 8, 6, 5, 3 gives indexes 5, 7,
            // 1, 3.
            Assert.Equal(5U, PeakSearchUtilities.GetNthHighestPeak(spectrum, double.NaN, 0.0, 100.0, 180.0, 0).Index);
            Assert.Equal(7U, PeakSearchUtilities.GetNthHighestPeak(spectrum, double.NaN, 0.0, 100.0, 180.0, 1).Index);
            // Past the number of peaks, the lowest is returned.
            Assert.Equal(3U, PeakSearchUtilities.GetNthHighestPeak(spectrum, double.NaN, 0.0, 100.0, 180.0, 10).Index);
            // 120–160 Hz covers indexes 2 to 6, which hold peaks 3 (130 Hz) and 5 (150 Hz), so the
            // second highest is at 130 Hz.
            Assert.Equal(130.0, PeakSearchUtilities.GetNthHighestPeak(spectrum, double.NaN, 0.0, 120.0, 160.0, 1).Frequency);
            // 175–180 Hz covers only index 8, which is not a peak, so no peak is found at all.
            Assert.Null(PeakSearchUtilities.GetNthHighestPeak(spectrum, double.NaN, 0.0, 175.0, 180.0, 0));
        }

        [Fact]
        public void NextPeaksLeftRightAndLowerFromTheMarker()
        {
            var spectrum = FourPeaks();

            // From the marker at index 5 (level 8), the nearest peak to the left is index 3 and to
            // the right is index 7.
            var left = PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 5, 8.0, PeakSearch.NextPeakLeft);
            var right = PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 5, 8.0, PeakSearch.NextPeakRight);
            // NextHighestPeak goes by level rather than position: below 8 the next is 6 at index
            // 7, and below 6 it is 5 at index 1.
            var lower = PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 5, 8.0, PeakSearch.NextHighestPeak);
            var nextLower = PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 7, 6.0, PeakSearch.NextHighestPeak);

            Assert.Equal((3U, 3.0), (left.Index, left.Level));
            Assert.Equal((7U, 6.0), (right.Index, right.Level));
            Assert.Equal((7U, 6.0), (lower.Index, lower.Level));
            Assert.Equal((1U, 5.0), (nextLower.Index, nextLower.Level));
            Assert.Null(PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 5, 8.0, PeakSearch.None));
        }

        [Fact]
        public void NoPeakLeftGivesTheOutOfRangePoint()
        {
            var spectrum = FourPeaks();

            // From index 7 there is no peak to the right, and from index 1 there is none to the
            // left.
            Assert.True(PeakSearchUtilities.IsPeakOutOfRangePoint(PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 7, 6.0, PeakSearch.NextPeakRight)));
            Assert.True(PeakSearchUtilities.IsPeakOutOfRangePoint(PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 1, 5.0, PeakSearch.NextPeakLeft)));
            // The peak at index 3 matches the marker level of 3 exactly and does not count as
            // lower, so nothing qualifies.
            Assert.True(PeakSearchUtilities.IsPeakOutOfRangePoint(PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 1, 3.0, PeakSearch.NextHighestPeak)));
            // A threshold of 9 is above the tallest peak of 8.
            Assert.True(PeakSearchUtilities.IsPeakOutOfRangePoint(PeakSearchUtilities.GetPeak(spectrum, 9.0, 0.0, 0, 0.0, PeakSearch.HighestPeak)));
            Assert.False(PeakSearchUtilities.IsPeakOutOfRangePoint(PeakSearchUtilities.GetPeak(spectrum, double.NaN, 0.0, 1, 5.0, PeakSearch.NextPeakRight)));
        }

        [Fact]
        public void ThresholdAndExcursionLeaveOutThePeaksBelowThem()
        {
            var spectrum = FourPeaks();

            // A threshold of 5.5 keeps only the levels 8 and 6.
            Assert.Equal(new uint[] { 5, 7 }, PeakSearchUtilities.GetAllPeaks(spectrum, 5.5, 0.0).Select(p => p.Index));
            // The peak of 3 rises only 2 above the valley on its left.
            Assert.Equal(new uint[] { 1, 5, 7 }, PeakSearchUtilities.GetAllPeaks(spectrum, double.NaN, 2.5).Select(p => p.Index));
            // A rising edge that ends at the last point is not reported as a peak.
            Assert.Empty(PeakSearchUtilities.GetAllPeaks(Spectrum<double>.FromArray1D(new[] { 0.0, 1.0 }), double.NaN, 0.0));
        }

        [Fact]
        public void LinearAndLogarithmicSequences()
        {
            // Six points from 0 to 10 include both ends, so the step is 10 / 5 = 2.
            Assert.Equal(new[] { 0.0, 2.0, 4.0, 6.0, 8.0, 10.0 }, SequenceGenerator.GetLinearSequence(0.0, 10.0, 6));
            var logarithmic = SequenceGenerator.GetLogarithmicSequence(1.0, 1000.0, 4);
            // Four points from 1 to 1000 step by a factor of 10; rounding to 9 places absorbs
            // floating-point error in the logarithmic steps.
            Assert.Equal(new[] { 1.0, 10.0, 100.0, 1000.0 }, logarithmic.Select(value => Math.Round(value, 9)));
        }

        [Fact]
        public void SequencesRejectWhatTheRampCannotMake()
        {
            // A start of 0 has no logarithm and is rejected with the library's error code.
            var exception = Assert.Throws<SfpAalException>(() => SequenceGenerator.GetLogarithmicSequence(0.0, 1000.0, 4));
            Assert.Equal(-20140, exception.ErrorCode);
            // The count is a long, and anything above int.MaxValue is rejected before an array is
            // built.
            Assert.Throws<ArgumentOutOfRangeException>(() => SequenceGenerator.GetLinearSequence(0.0, 1.0, (long)int.MaxValue + 1));
        }
    }
}
