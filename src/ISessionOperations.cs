namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Describes operations on a set of similar sessions.
    /// </summary>
    public interface ISessionOperations
    {
        /// <summary>
        ///     Indicates whether a session is reserved by the current task. Use the optional device id to session info
        ///     cache to speed up the lookup.
        /// </summary>
        bool IsSessionReservedByCurrentTask(string resourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        /// Indicates whether a high priority session is reserved by the current task. Use the optional
        /// device id to session info cache to speed up the lookup.
        /// </summary>
        bool IsHighPrioritySessionReservedByCurrentTask(string resourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        ///     Indicates whether the device associated with the specified resource name can be monitored.
        /// </summary>
        bool IsSessionMonitorable(string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        ///     Indicates whether the session for specified device name is reserved for a source.
        /// </summary>
        bool IsSessionReservedForSource(string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        ///     Indicates whether a high priority session exists for the specified resource by any source.
        /// </summary>
        bool DoesHighPrioritySessionExistForSource(string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        ///     Indicates whether the device associated with the specified device name can be monitored.
        /// </summary>
        bool CanMonitorDevice(string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null);

        /// <summary>
        ///     Indicates whether a session is reserved by the current task. The server identifier is ignored by default.
        /// </summary>
        public bool IsSessionReservedByCurrentTask(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Default implementation that drops serverIdentifier, so implementers only need the
            // overload without it. An implementation that does use the server identifier has to
            // override this member.
            return IsSessionReservedByCurrentTask(resourceName, sessionParameters, deviceIdToSessionInfoCache);
        }

        /// <summary>
        ///     Indicates whether a high priority session is reserved by the current task. The server identifier is ignored by default.
        /// </summary>
        public bool IsHighPrioritySessionReservedByCurrentTask(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, ISessionParameters sessionParameters, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Drops serverIdentifier and forwards to the overload without it.
            return IsHighPrioritySessionReservedByCurrentTask(resourceName, sessionParameters, deviceIdToSessionInfoCache);
        }

        /// <summary>
        ///     Indicates whether the device associated with the specified resource name can be monitored. The server identifier is ignored by default.
        /// </summary>
        public bool IsSessionMonitorable(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Drops serverIdentifier; the answer depends only on the resource name and the cache.
            return IsSessionMonitorable(resourceName, deviceIdToSessionInfoCache);
        }

        /// <summary>
        ///     Indicates whether the session for specified device name is reserved for a source. The server identifier is ignored by default.
        /// </summary>
        public bool IsSessionReservedForSource(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Drops serverIdentifier and forwards to the overload without it.
            return IsSessionReservedForSource(resourceName, deviceIdToSessionInfoCache);
        }

        /// <summary>
        ///     Indicates whether a high priority session exists for the specified resource by any source. The server identifier is ignored by default.
        /// </summary>
        public bool DoesHighPrioritySessionExistForSource(GrpcDeviceServerIdentifier serverIdentifier, string resourceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Drops serverIdentifier and forwards to the overload without it.
            return DoesHighPrioritySessionExistForSource(resourceName, deviceIdToSessionInfoCache);
        }

        /// <summary>
        ///     Indicates whether the device associated with the specified device name can be monitored. The server identifier is ignored by default.
        /// </summary>
        public bool CanMonitorDevice(GrpcDeviceServerIdentifier serverIdentifier, string deviceName, DeviceIdToSessionInfoCache deviceIdToSessionInfoCache = null)
        {
            // Drops serverIdentifier; deviceName is passed on unchanged.
            return CanMonitorDevice(deviceName, deviceIdToSessionInfoCache);
        }
    }
}
