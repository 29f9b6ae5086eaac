// Stand-in for NationalInstruments.SystemManagement.DiscoverySymbols of the host's hardware discovery.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// The symbols of the properties that discovery gives hardware.
    /// </summary>
    public static class DiscoverySymbols
    {
        private static readonly XNamespace _xmlNamespace = XNamespace.Get("http://www.ni.com/SystemManagement/Discovery");

        /// <summary>The name the user gave the hardware.</summary>
        public static readonly DynamicPropertySymbol<string> HardwareAlias = Create<string>("HardwareAlias");

        /// <summary>The serial number.</summary>
        public static readonly DynamicPropertySymbol<string> SerialNumber = Create<string>("SerialNumber");

        /// <summary>Whether the hardware is simulated.</summary>
        public static readonly DynamicPropertySymbol<bool> IsSimulated = Create<bool>("IsSimulated");

        /// <summary>The temperature of the last external calibration.</summary>
        public static readonly DynamicPropertySymbol<double> ExternalCalibrationTemperature = Create<double>("ExternalCalibrationTemperature");

        /// <summary>The date of the last external calibration.</summary>
        public static readonly DynamicPropertySymbol<DateTime> ExternalCalibrationDate = Create<DateTime>("ExternalCalibrationDate");

        /// <summary>The date the next external calibration is due.</summary>
        public static readonly DynamicPropertySymbol<DateTime> ExternalCalibrationDueDate = Create<DateTime>("ExternalCalibrationDueDate");

        /// <summary>Whether the hardware can calibrate itself.</summary>
        public static readonly DynamicPropertySymbol<bool> SupportsSelfCalibration = Create<bool>("SupportsSelfCalibration");

        /// <summary>The self calibration records, the most recent first.</summary>
        public static readonly DynamicPropertySymbol<IEnumerable<CalibrationData>> SelfCalibrationData = Create<IEnumerable<CalibrationData>>("SelfCalibrationData");

        private static DynamicPropertySymbol<T> Create<T>(string name)
        {
            return DynamicPropertySymbol.CreateBuilder<T>(name, _xmlNamespace).ToSymbol();
        }
    }
}
