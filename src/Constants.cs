using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Values shared across the framework.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Calibration values.
        /// </summary>
        public static class Calibration
        {
            /// <summary>
            /// The date that stands for a calibration date that is not known.
            /// </summary>
            public static readonly DateTime UnknownCalibrationDate = DateTime.MinValue;
        }
    }
}
