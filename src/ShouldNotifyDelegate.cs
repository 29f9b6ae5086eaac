namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// Driver defined delegate to decide whether an observer is told of a platform hardware change discovery event.
    /// </summary>
    /// <param name="devicesInvolvedInDiscoveryEvent">The devices involved in a platform hardware change discovery event.</param>
    /// <returns>True to notify the observer.</returns>
    public delegate bool ShouldNotifyDelegate(IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent);
}
