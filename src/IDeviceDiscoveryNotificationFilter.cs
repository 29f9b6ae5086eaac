namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A filter that allows consumers, such as instrument stubs, TestStand, or the instrument model, to inspect incoming update events and determine how the changes should be propagated to their clients.
    /// </summary>
    public interface IDeviceDiscoveryNotificationFilter
    {
        /// <summary>
        /// Clients can attach their predicate to this delegate to indicate whether or not the update should be notified or not.
        /// </summary>
        ShouldNotifyDelegate ShouldNotify { get; }

        /// <summary>
        /// Clients can attach their method that will return an <see cref="UpdateBehavior"/> for each <see cref="IDeviceInformation"/> belonging to the change event.
        /// </summary>
        GetUpdateBehaviorDelegate GetUpdateBehavior { get; }
    }
}
