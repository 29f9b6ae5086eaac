namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// Driver defined delegate to return the update behavior of the system based on the devices involved in a platform hardware change discovery event.
    /// </summary>
    /// <param name="devicesInvolvedInDiscoveryEvent">The devices involved in a platform hardware change discovery event.</param>
    /// <returns>The UpdateBehavior for the instrument session.</returns>
    public delegate UpdateBehavior GetUpdateBehaviorDelegate(IEnumerable<DeviceIdentifier> devicesInvolvedInDiscoveryEvent);
}
