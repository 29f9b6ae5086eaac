using System;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public partial class UnitsTests
    {
        [Fact]
        public void DistanceAndAmplitudeConvertThroughTheirTables()
        {
            Assert.Equal(39.37007874015748, UnitConverterUtility.ConvertDistanceUnits(Units.Meters, Units.Inches, 1.0), 12);
            Assert.Equal(2.54, UnitConverterUtility.ConvertDistanceUnits(Units.MilliMeters, Units.Microns, 0.00254), 12);
            Assert.Equal(-20.0, UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, Units.DbV, 0.1, 1.0, 50.0, 1.0), 12);
            Assert.Equal(0.1, UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.DbV, Units.VoltsRMS, -20.0, 1.0, 50.0, 1.0), 12);
            Assert.Equal(10.0, UnitConverterUtility.ConvertFFTAmplitudeUnits(Units.VoltsRMS, Units.Dbm, 1.0, 1.0, 100.0, 1.0), 12);
        }

        [Fact]
        public void SameUnitsPassThroughAndAnUnlistedPairThrows()
        {
            Assert.Equal(3.0, UnitConverterUtility.ConvertDistanceUnits(Units.Meters, Units.Meters, 3.0));
            Assert.Throws<InvalidOperationException>(() => UnitConverterUtility.ConvertDistanceUnits(Units.Meters, Units.MilliMeters, 1.0));
        }
    }
}
