using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.SystemManagement;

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

            /// <summary>
            /// The calibration record that stands for a calibration that is not known.
            /// </summary>
            public static readonly CalibrationData UnknownCalibrationData = new CalibrationData(UnknownCalibrationDate, double.MinValue);

            /// <summary>
            /// The calibration records of a device that has none.
            /// </summary>
            public static readonly IReadOnlyList<CalibrationData> UnknownCalibrationDataList = new CalibrationData[0];
        }

        /// <summary>
        /// Cursor values.
        /// </summary>
        public static class Cursors
        {
            /// <summary>
            /// The source key of a cursor that has no source channel.
            /// </summary>
            public const string SourceNotSet = "SourceNotSet";

            /// <summary>
            /// The source key of a cursor that follows cursor one's source; it is also the text shown for it.
            /// </summary>
            public static string AutomaticSource => Strings.CursorSourceAutomatic;
        }

        /// <summary>
        /// Spectrum graph values.
        /// </summary>
        public static class FFT
        {
            /// <summary>
            /// The number of vertical divisions of a spectrum graph.
            /// </summary>
            public const int VerticalDivisions = 10;
        }

        /// <summary>
        /// Instrument panel layout values.
        /// </summary>
        public static class InstrumentPanels
        {
            /// <summary>
            /// The height of a display container whose content is collapsed, its header alone.
            /// </summary>
            public const double DisplayContainerCollapsedHeight = 32.0;
        }

        /// <summary>
        /// Marker values.
        /// </summary>
        public static class Markers
        {
            /// <summary>
            /// The source key of a marker that has no source channel.
            /// </summary>
            public const string UnassignedKey = "Unassigned";

            /// <summary>
            /// The text shown for a marker that has no source channel.
            /// </summary>
            public static string UnassignedSource => Strings.Unassigned;
        }

        /// <summary>
        /// Metric prefixes offered for entry.
        /// </summary>
        public static class UnitPrefixes
        {
            /// <summary>
            /// The prefixes a frequency can be entered with.
            /// </summary>
            public static IEnumerable<MetricPrefix> SupportedPrefixesForHertzAttributes { get; } = new[] { MetricPrefix.None, MetricPrefix.Kilo, MetricPrefix.Mega, MetricPrefix.Giga };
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
