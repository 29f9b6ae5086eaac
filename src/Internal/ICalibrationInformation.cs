using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The calibration information of a device.
    /// </summary>
    internal interface ICalibrationInformation
    {
        /// <summary>
        /// Gets whether the device supports self-calibration.
        /// </summary>
        bool IsSelfCalibrationSupported { get; }

        /// <summary>
        /// Gets the date and time of the last self-calibration.
        /// </summary>
        DateTime SelfCalibrationLastDateTime { get; }

        /// <summary>
        /// Gets the temperature at the last self-calibration.
        /// </summary>
        double SelfCalibrationLastTemperature { get; }

        /// <summary>
        /// Gets the date and time of the last external calibration.
        /// </summary>
        DateTime ExternalCalibrationLastDateTime { get; }

        /// <summary>
        /// Gets the temperature at the last external calibration.
        /// </summary>
        double ExternalCalibrationLastTemperature { get; }

        /// <summary>
        /// Gets the recommended date and time of the next external calibration.
        /// </summary>
        DateTime NextRecommendedExternalCalibration { get; }

        /// <summary>
        /// Gets the serial number of the device.
        /// </summary>
        string SerialNumber { get; }
    }
}
