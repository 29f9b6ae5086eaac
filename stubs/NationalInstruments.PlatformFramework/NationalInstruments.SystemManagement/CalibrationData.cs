// Stand-in for NationalInstruments.SystemManagement.CalibrationData of the host's hardware discovery.
using System;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// A calibration record of a device: when it was made and the temperature read then.
    /// </summary>
    public sealed class CalibrationData
    {
        /// <summary>
        /// Creates the record.
        /// </summary>
        public CalibrationData(DateTime calibrationDate, double reading)
        {
            CalibrationDate = calibrationDate;
            Reading = reading;
        }

        /// <summary>Gets the date of the calibration.</summary>
        public DateTime CalibrationDate { get; }

        /// <summary>Gets the temperature read at the calibration.</summary>
        public double Reading { get; }
    }
}
