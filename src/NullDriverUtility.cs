/*
 * Provides a driver utility that answers every query with a fixed value. It cannot monitor
 * devices, reports no debug-mode support or enablement, and treats every device as persistent.
 * Terminal information comes from one NullTerminalsInformation created with each instance. All
 * members are explicit, so they are reachable only through IDriverUtility.
 */
using System.Collections.Generic;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A dummy driver utility.
    /// </summary>
    public sealed class NullDriverUtility : IDriverUtility
    {
        private readonly ITerminalsInformation _terminalsInformation = new NullTerminalsInformation();

        ITerminalsInformation IDriverUtility.TerminalsInformation => _terminalsInformation;
        bool IDriverUtility.CanMonitorDevice(IDeviceDescriptor device)
        {
            return false;
        }

        bool IDriverUtility.DoesDriverSupportDebugMode(IEnumerable<IDeviceDescriptor> devices)
        {
            return false;
        }

        bool IDriverUtility.DoesDeviceHaveDebugModeEnabled(IDeviceDescriptor device)
        {
            return false;
        }

        bool IDriverUtility.IsDevicePersistent(IDeviceDescriptor device)
        {
            return true;
        }
    }
}
