using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class will hold session information on a per DeviceIdentifier basis. Its purpose is for when one device must be wrapped by two different tasks.
    /// Needed because PXI modules cannot be opened under multiple sessions at the same time. Example usage: Enabling an IVI task to use a custom FPGA bitfile,
    /// since only that API can take a bitfile name string directly rather than a fpga session reference. The IVI task would put the fpga data in the cache, then
    /// the custom API factories and commandlines could grab it out from the cache.
    /// </summary>
    public class DeviceIdToSessionInfoCache
    {
        /// <summary>
        /// Returns the session data for a given DeviceIdentifier. Available for custom API factories and commandlines to access. Adds the data if it is not present yet as well.
        /// </summary>
        /// <param name="deviceId">Device identifier of device session data is associated with.</param>
        /// <param name="getSessionInfo">Func which tells how to get the session data.</param>
        public string GetOrAddSessionInfo(DeviceIdentifier deviceId, Func<DeviceIdentifier, string> getSessionInfo)
        {
            // Not synchronized; concurrent callers on one instance can race, and the loser's Add
            // would throw on the duplicate key.
            if (!_deviceIdToSessionInfo.TryGetValue(deviceId, out string sessionInfo))
            {
                // The factory runs only on the first request for a device; later calls return the
                // cached string even if a different factory is passed.
                sessionInfo = getSessionInfo(deviceId);
                // A null result is cached too, so a factory that returns null is not retried for
                // that device.
                _deviceIdToSessionInfo.Add(deviceId, sessionInfo);
            }
            return sessionInfo;
        }
        private readonly Dictionary<DeviceIdentifier, string> _deviceIdToSessionInfo = new Dictionary<DeviceIdentifier, string>();
    }
}
