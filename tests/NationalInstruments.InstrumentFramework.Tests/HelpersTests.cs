using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void CoerceIntoRangeClampsAndReportsCoercion()
        {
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
            Assert.Equal(54300, MathUtility.RoundToSignificantDigits(54321, -2));
            Assert.Equal(12345.7, MathUtility.RoundToSignificantDigits(12345.6789, 1));
            Assert.Equal(98.66978565, MathUtility.RoundToSignificantDigits(98.66978565, 22));
            Assert.Equal(8, MathUtility.NextHighestPowerOfTwo(5));
            Assert.Equal(32768, MathUtility.NextHighestPowerOfTwo(32768));
        }

        [Fact]
        public void ChannelSourceIsSplitIntoDeviceAndChannel()
        {
            var source = "Dev1".GetSourceNameForDeviceNameAndChannelName("ai0");
            Assert.Equal("Dev1/ai0", source);
            Assert.Equal("Dev1", "/Dev1//ai0".GetDeviceNameFromChannelSource());
            Assert.Equal("ai0", source.GetChannelNameFromChannelSource());
            Assert.Equal(string.Empty, "Dev1".GetChannelNameFromChannelSource());
            Assert.True(source.IsChannelNameFullyQualified());
            Assert.False("ai0".IsChannelNameFullyQualified());
        }

        [Fact]
        public void ChannelNamesOrderNaturally()
        {
            Assert.True(ChannelOrderingUtility.CompareNames("ch2", "ch10") < 0);
            Assert.True(ChannelOrderingUtility.CompareNames("ai1", "ch0") < 0);
            Assert.Equal(0, ChannelOrderingUtility.CompareNames("ai012", "ai12"));
        }
    }
}
