/*
 * Tests unit conversion tables, metric prefix scaling and the mapping from exponents to prefixes.
 * The MetricUnits instances come from UnitsFactory, and ScaleValueAndForceMetrixPrefix changes
 * their state. ValueMultiplier and FormattedUnits reflect the most recent call, so each assertion
 * on them checks the prefix chosen just before it.
 */
using System;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void DistanceAndAmplitudeConvertThroughTheirTables()
        {
            // 1 m / 0.0254 m per inch ≈ 39.3701 in.
            Assert.Equal(39.37007874015748, UnitConverterUtility.ConvertDistanceUnits(Units.Meters, Units.Inches, 1.0), 12);
            // 0.00254 mm is 2.54 µm.
            Assert.Equal(2.54, UnitConverterUtility.ConvertDistanceUnits(Units.MilliMeters, Units.Microns, 0.00254), 12);
            // 20·log10(0.1) = −20 dBV; the next line converts it back to 0.1 V.
            Assert.Equal(-20.0, UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, Units.DbV, 0.1, 1.0, 50.0, 1.0), 12);
            Assert.Equal(0.1, UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.DbV, Units.VoltsRMS, -20.0, 1.0, 50.0, 1.0), 12);
            // With 100 Ω in place of 50, 1 V RMS gives 1²/100 = 0.01 W = 10 mW, which is 10 dBm.
            Assert.Equal(10.0, UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, Units.Dbm, 1.0, 1.0, 100.0, 1.0), 12);
        }

        [Fact]
        public void SameUnitsPassThroughAndAnUnlistedPairThrows()
        {
            Assert.Equal(3.0, UnitConverterUtility.ConvertDistanceUnits(Units.Meters, Units.Meters, 3.0));
            // Meters to millimeters is not in the distance table, so it throws.
            Assert.Throws<InvalidOperationException>(() => UnitConverterUtility.ConvertDistanceUnits(Units.Meters, Units.MilliMeters, 1.0));
        }

        [Fact]
        public void ValuesAreScaledToTheirMetricPrefix()
        {
            var volts = (MetricUnits)UnitsFactory.CreateMetricUnits(Units.Volts);

            // 0.025 V becomes 25 mV with a multiplier of 1000.
            Assert.Equal(25.0, volts.ScaleValueAndForceMetrixPrefix(0.025, 3), 9);
            Assert.Equal(1000.0, volts.ValueMultiplier);
            Assert.Equal("mV", volts.FormattedUnits);

            // 999.7 V is shown as 0.9997 kV, not as plain volts.
            Assert.Equal(0.9997, volts.ScaleValueAndForceMetrixPrefix(999.7, 3), 9);
            Assert.Equal("kV", volts.FormattedUnits);

            // 42 V needs no prefix, so plain V is used.
            Assert.Equal(42.0, volts.ScaleValueAndForceMetrixPrefix(42.0, 3));
            Assert.Equal(Strings.V, volts.FormattedUnits);
        }

        [Fact]
        public void PrefixesAreLimitedToThoseTheUnitsSupport()
        {
            var millis = (MetricUnits)UnitsFactory.CreateMetricUnits(Units.Volts, new[] { MetricPrefix.Milli, MetricPrefix.None });
            // Micro is not allowed here, so 2e-6 V stays unscaled in plain V.
            Assert.Equal(2e-6, millis.ScaleValueAndForceMetrixPrefix(2e-6, 3));
            Assert.Equal(Strings.V, millis.FormattedUnits);

            var small = (MetricUnits)UnitsFactory.CreateMetricUnits(Units.Volts, new[] { MetricPrefix.Micro, MetricPrefix.Milli });
            // Plain V is not allowed, so 5 V falls back to milli and reads 5000 mV.
            Assert.Equal(5000.0, small.ScaleValueAndForceMetrixPrefix(5.0, 3), 9);
            Assert.Equal(Strings.Milli + Strings.V, small.FormattedUnits);

            var decibels = (MetricUnits)UnitsFactory.CreateMetricUnits(Units.Db);
            // Decibels take no metric prefix.
            Assert.Equal(0.002, decibels.ScaleValueAndForceMetrixPrefix(0.002, 3));
            Assert.Equal(Strings.Db, decibels.FormattedUnits);
        }

        [Fact]
        public void ExponentsMapToPrefixes()
        {
            // 0.0042 is 4.2 × 10⁻³ and 42000 is 42 × 10³.
            Assert.Equal(-3, MetricUnitsUtility.GetMetricExponent(0.0042));
            Assert.Equal(3, MetricUnitsUtility.GetMetricExponent(42000));
            // −7 is not a multiple of 3, so it moves down to −9 (1e-7 is 100 n).
            Assert.Equal(-9, MetricUnitsUtility.GetSupportedMetricExponent(1e-7, -7));
            // 10²⁰ has no supported prefix, so the exponent falls back to 0.
            Assert.Equal(0, MetricUnitsUtility.GetSupportedMetricExponent(1e20, 20));
            Assert.True(MetricUnitsUtility.TryGetMetricPrefixForExponent(-6, out var micro));
            Assert.Equal(MetricPrefix.Micro, micro);
            // 2 is not a prefix exponent, so the lookup fails and reports None.
            Assert.False(MetricUnitsUtility.TryGetMetricPrefixForExponent(2, out var none));
            Assert.Equal(MetricPrefix.None, none);
        }
    }
}
