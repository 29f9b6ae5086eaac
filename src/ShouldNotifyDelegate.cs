namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// Driver defined delegate that tells whether an observer hears of a platform hardware change discovery event.
    /// </summary>
    /// <param name="devicesInvolvedInDiscoveryEvent">The devices involved in a platform hardware change discovery event.</param>
    /// <returns>Whether the observer is notified.</returns>
    public delegate bool ShouldNotifyDelegate(IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent);
}
