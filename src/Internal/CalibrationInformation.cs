/*
 * Read-only view of a device's calibration data and serial number. Each property queries the
 * system model content at every read and caches nothing, so two reads can differ if the content
 * changes between them.
 */
using System;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class CalibrationInformation : ICalibrationInformation
    {
        /// <summary>
        /// This content object is the only source for every property below.
        /// </summary>
        private readonly ISystemModelContent _deviceModelContent;

        public CalibrationInformation(ISystemModelContent content)
        {
            _deviceModelContent = content;
        }

        public bool IsSelfCalibrationSupported => _deviceModelContent.GetSelfCalibrationSupported();

        public DateTime SelfCalibrationLastDateTime => _deviceModelContent.GetSelfCalibrationDate();

        public double SelfCalibrationLastTemperature => _deviceModelContent.GetSelfCalibrationTemperature();

        public DateTime ExternalCalibrationLastDateTime => _deviceModelContent.GetExternalCalibrationDate();

        public double ExternalCalibrationLastTemperature => _deviceModelContent.GetExternalCalibrationTemperature();

        public DateTime NextRecommendedExternalCalibration => _deviceModelContent.GetNextExternalCalibrationDate();

        public string SerialNumber => _deviceModelContent.GetSerialNumber();
    }
}
