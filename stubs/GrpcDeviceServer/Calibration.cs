// Stand-in for the device server: the calibration information of a device.
using System;
using System.Collections.Generic;

namespace GrpcDeviceServer
{
    /// <summary>
    /// The calibration information of a device. A null value is left out of the answer.
    /// </summary>
    public sealed class Calibration
    {
        public bool? SupportsInternalCalibration { get; set; }

        public uint? NumberOfInternalCalibrationDetails { get; set; }

        public List<DateTimeOffset> InternalCalibrationLastTimes { get; set; } = new List<DateTimeOffset>();

        public List<double> InternalCalibrationLastTemperatures { get; set; } = new List<double>();

        public DateTimeOffset? ExternalCalibrationLastTime { get; set; }

        public double? ExternalCalibrationLastTemperature { get; set; }

        public DateTimeOffset? RecommendedNextCalibrationTime { get; set; }
    }
}
