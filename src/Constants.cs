using System;
using System.Collections.Generic;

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

        /// <summary>
        /// The file name patterns of the waveform file types.
        /// </summary>
        public static class WaveformFileTypeExtensions
        {
            /// <summary>
            /// The file name patterns of each waveform file type, separated by semicolons.
            /// </summary>
            public static readonly IReadOnlyDictionary<WaveformFileType, string> ExtensionsForWaveformFileType = new Dictionary<WaveformFileType, string>
            {
                [WaveformFileType.Csv] = "*.csv",
                [WaveformFileType.Tdms] = "*.tdms"
            };
        }
    }
}
