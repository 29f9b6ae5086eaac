// Stands in for the native analysis library: excursion peak detection.
using System;

namespace SfpAal
{
    /// <summary>
    /// Finds the peaks of a signal that stand out by a given excursion.
    /// </summary>
    public static class PeakDetector
    {
        /// <summary>
        /// Finds the peaks in index order. A peak is an inner local maximum (the first sample of a flat top) that
        /// falls by at least the excursion on both sides before the signal rises above it or ends, and, with the
        /// threshold on, is at least the threshold.
        /// </summary>
        /// <param name="samples">The signal.</param>
        /// <param name="sampleCount">The number of samples to use.</param>
        /// <param name="threshold">The lowest level of a peak.</param>
        /// <param name="excursion">The least fall on both sides of a peak.</param>
        /// <param name="useThreshold">Nonzero to apply the threshold.</param>
        /// <param name="peakType">0: peaks, the only type the framework asks for.</param>
        /// <param name="peakIndices">Receives the indices of the first peaks, up to capacity; may be null when capacity is 0.</param>
        /// <param name="peakAmplitudes">Receives their levels.</param>
        /// <param name="capacity">The length of the output arrays.</param>
        /// <param name="peakCount">Receives the number of peaks found, which may exceed capacity.</param>
        /// <returns>An error code.</returns>
        public static int ExcursionPeakDetector(double[] samples, int sampleCount, double threshold, double excursion, int useThreshold, int peakType, int[] peakIndices, double[] peakAmplitudes, int capacity, ref int peakCount)
        {
            peakCount = 0;
            int index = 1;
            while (index < sampleCount - 1)
            {
                if (samples[index] <= samples[index - 1])
                {
                    index++;
                    continue;
                }

                double level = samples[index];
                int topEnd = index;
                while (topEnd < sampleCount - 1 && samples[topEnd + 1] == level)
                {
                    topEnd++;
                }

                if (topEnd < sampleCount - 1 && samples[topEnd + 1] < level
                    && (useThreshold == 0 || level >= threshold)
                    && level - LowestBefore(samples, index, -1, 0, level) >= excursion
                    && level - LowestBefore(samples, topEnd, 1, sampleCount - 1, level) >= excursion)
                {
                    if (peakCount < capacity)
                    {
                        peakIndices[peakCount] = index;
                        peakAmplitudes[peakCount] = level;
                    }

                    peakCount++;
                }

                index = topEnd + 1;
            }

            return ErrorCodes.Success;
        }

        /// <summary>
        /// Walks from start in steps of step, up to end or the first sample above level, and returns the lowest
        /// sample passed.
        /// </summary>
        private static double LowestBefore(double[] samples, int start, int step, int end, double level)
        {
            double lowest = level;
            for (int index = start; index != end;)
            {
                index += step;
                if (samples[index] > level)
                {
                    break;
                }

                lowest = Math.Min(lowest, samples[index]);
            }

            return lowest;
        }
    }
}
