using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface that may be implemented by components that wish to be updated when debuggable devices are added or removed from the system.
    /// </summary>
    public interface IDebuggableDevicesChangeObserver
    {
        /// <summary>
        /// Called by a <see cref="IDebuggableDeviceProvider"/> when there is new debuggable devices found
        /// </summary>
        /// <param name="foundDeviceDescriptorsBySfpType">A dictionary of new debuggable devices to notify attached observers of</param>
        void OnDebuggableDevicesFound(IDictionary<string, IEnumerable<IDeviceDescriptor>> foundDeviceDescriptorsBySfpType);

        /// <summary>
        /// Called by a <see cref="IDebuggableDeviceProvider"/> when there is debuggable devices removed
        /// </summary>
        /// <param name="lostDeviceDescriptorsBySfpType">A dictionary of lost debuggable devices to notify attached observers of</param>
        void OnDebuggableDevicesLost(IDictionary<string, IEnumerable<IDeviceDescriptor>> lostDeviceDescriptorsBySfpType);
    }
}
