using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Builds and reads the resource names of channels expanded across several devices, such as
    /// "PXI1Slot2,PXI1Slot3": the device names joined by commas.
    /// </summary>
    public static class ChannelExpansionUtility
    {
        private const char ResourceNameSeparator = ',';

        /// <summary>
        /// Joins the device names into one resource name.
        /// </summary>
        public static string BuildResourceNameFromDevices(IEnumerable<string> deviceNames)
        {
            return string.Join(ResourceNameSeparator, deviceNames);
        }

        /// <summary>
        /// Gets the first device name of the resource name; a single device name is given back as it is.
        /// </summary>
        public static string GetFirstDeviceFromResourceName(string resourceName)
        {
            return resourceName.Split(ResourceNameSeparator)[0].Trim();
        }
    }
}
