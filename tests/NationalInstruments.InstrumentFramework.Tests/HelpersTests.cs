/*
 * Pins the small helpers with tables of worked values: clamping that reports whether it clamped,
 * rounding by digit count, powers of two, splitting channel source strings, natural channel-name
 * ordering, reading bounds of a range whose values are boxed objects, and copying a relative
 * waveform.
 */
using NationalInstruments.InstrumentFramework.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void CoerceIntoRangeClampsAndReportsCoercion()
        {
            // The value 42 is clamped to 10 and reported as coerced. The value 5 is left alone.
            // NaN passes through unchanged and is not reported as coerced.
            Assert.Equal(10, MathUtility.CoerceIntoRange(0, 10, 42, out var coerced));
            Assert.True(coerced);
            Assert.Equal(5.0, MathUtility.CoerceIntoRange(0.0, 10.0, 5.0, out coerced));
            Assert.False(coerced);
            Assert.True(double.IsNaN(MathUtility.CoerceIntoRange(0.0, 10.0, double.NaN, out coerced)));
            Assert.False(coerced);
        }

        [Fact]
        public void RoundingAndPowersOfTwo()
        {
            // A digit count of -2 rounds 54321 to hundreds, giving 54300. A count of 1 keeps one
            // decimal place, giving 12345.7. A count of 22 leaves the value unchanged.
            // NextHighestPowerOfTwo rounds 5 up to 8 and returns an exact power, 32768, as it is.
            Assert.Equal(54300, MathUtility.RoundToSignificantDigits(54321, -2));
            Assert.Equal(12345.7, MathUtility.RoundToSignificantDigits(12345.6789, 1));
            Assert.Equal(98.66978565, MathUtility.RoundToSignificantDigits(98.66978565, 22));
            Assert.Equal(8, MathUtility.NextHighestPowerOfTwo(5));
            Assert.Equal(32768, MathUtility.NextHighestPowerOfTwo(32768));
        }

        [Fact]
        public void ChannelSourceIsSplitIntoDeviceAndChannel()
        {
            // Device and channel are joined with a single slash.
            var source = "Dev1".GetSourceNameForDeviceNameAndChannelName("ai0");
            Assert.Equal("Dev1/ai0", source);
            // Leading and doubled slashes do not disturb the device part. A string with no slash
            // yields an empty channel name and does not count as fully qualified.
            Assert.Equal("Dev1", "/Dev1//ai0".GetDeviceNameFromChannelSource());
            Assert.Equal("ai0", source.GetChannelNameFromChannelSource());
            Assert.Equal(string.Empty, "Dev1".GetChannelNameFromChannelSource());
            Assert.True(source.IsChannelNameFullyQualified());
            Assert.False("ai0".IsChannelNameFullyQualified());
        }

        [Fact]
        public void ChannelNamesOrderNaturally()
        {
            // Numeric runs compare as numbers, so ch2 sorts before ch10. The text prefix decides
            // first, so ai1 sorts before ch0. Leading zeros are ignored, so ai012 and ai12 compare
            // equal.
            Assert.True(ChannelOrderingUtility.CompareNames("ch2", "ch10") < 0);
            Assert.True(ChannelOrderingUtility.CompareNames("ai1", "ch0") < 0);
            Assert.Equal(0, ChannelOrderingUtility.CompareNames("ai012", "ai12"));
        }

        [Fact]
        public void RangeBoundsAreReadAsDoublesAndValuesCoercedIntoThem()
        {
            // The bounds are boxed ints, which the range helpers read as doubles.
            var range = new BoxedRange(10, 20);
            Assert.Equal(10.0, range.GetSpan());
            // For bounds 10..20, fraction 0.25 maps to 12.5, value 15 maps back to fraction 0.5,
            // and 25 and -5 clamp to 20 and 10. NaN is passed through, and 20.5 lies outside.
            Assert.Equal(12.5, range.GetRangeValueAtFraction(0.25));
            Assert.Equal(0.5, range.GetFractionAcrossRange(15.0));
            Assert.Equal(20.0, range.CoerceWithinRange(25.0));
            Assert.Equal(10.0, range.CoerceWithinRange(-5.0));
            Assert.True(double.IsNaN(range.CoerceWithinRange(double.NaN)));
            Assert.False(range.IsInsideRange(20.5));
            // The expectation pins that a bound boxed as float reads as 0.0 here, not 2.5.
            Assert.Equal(0.0, new BoxedRange(1.5f, 2.5f).GetMax());
        }

        [Fact]
        public void RelativeWaveformShiftsItsStartByTheOffsetAndCopiesKeepTheBasis()
        {
            // The spectrum's start frequency of 2 and increment of 0.5 serve as the waveform's
            // start time and sample interval. An offset of 1 gives a start with offset of 3.
            var spectrum = NationalInstruments.Spectrum<double>.FromArray1D(new[] { 1.0, 2.0, 3.0 });
            spectrum.StartFrequency = 2.0;
            spectrum.FrequencyIncrement = 0.5;
            var waveform = new RelativeWaveform<double>(spectrum, 1.0);
            Assert.Equal(3.0, waveform.StartTimeWithOffset);

            waveform.TimeOffset = -1.0;
            waveform.GraphableWaveform.MakeSamplesReadOnly();
            // The copy takes its own offset. The original still reads 2 - 1 = 1, and the copy
            // reads 2 + 0.5 = 2.5. The copy keeps the basis, the read-only flag and the samples.
            var copy = new RelativeWaveform<double>(waveform);
            copy.TimeOffset = 0.5;

            Assert.Equal(1.0, waveform.StartTimeWithOffset);
            Assert.Equal(2.5, copy.StartTimeWithOffset);
            Assert.Equal(2.0, copy.StartTime);
            Assert.Equal(0.5, copy.SampleInterval);
            Assert.True(copy.GraphableWaveform.IsReadOnly);
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, copy.GetData());
        }

        /// <summary>
        /// A minimal IRange whose bounds are returned exactly as they were boxed, letting a test
        /// choose the boxed type.
        /// </summary>
        private sealed class BoxedRange : NationalInstruments.Controls.Primitives.IRange
        {
            private readonly object _minimum;
            private readonly object _maximum;

            public BoxedRange(object minimum, object maximum)
            {
                _minimum = minimum;
                _maximum = maximum;
            }

            public object GetMinimum() => _minimum;

            public object GetMaximum() => _maximum;
        }
    }
}
