namespace NationalInstruments.InstrumentFramework
{
    using System;
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.Converters;
    using NationalInstruments.InstrumentFramework.Debug;

    /// <summary>
    /// A collection of <see cref="IAttribute"/>s held by an <see cref="IInstrument"/>,
    /// and the device drivers creates from <see cref="IChannelSpecification"/>s. 
    /// </summary>
    public interface IInstrumentMemento : IMemento, IChannelCollection, IDeviceDiscoveryObserver
    {
        /// <summary>
        /// The name of the instrument provided by <see cref="IDriverOperations"/> when the memento was created.
        /// </summary>
        IStringAttribute Name { get; }

        /// <summary>
        /// The mode of this instrument. Determines whether to output a signal.
        /// </summary>
        IEnumAttribute<MonitorMode> MonitorMode { get; }

        /// <summary>
        /// The debug status about this instrument. Determines whether the instrument is in debug state.
        /// </summary>
        IEnumAttribute<DebugStatus> DebugStatus { get; }

        /// <summary>
        /// A string representation of the configuration of all attributes contained in this instrument.
        /// </summary>
        IStringAttribute Configuration { get; }

        /// <summary>
        /// The number of outstanding requests that defer the instrument update.
        /// </summary>
        int InstrumentUpdateReferenceCount { get; }

        /// <summary>
        /// The number of channels that the instrument will attempt to place in the driver sessions.
        /// </summary>
        int PreferredNumberOfChannels { get; }

        /// <summary>
        /// This attribute gives the common Graph Settings for the Instrument (showing the HIDE button and other settings).
        /// </summary>
        IDisplaySettings DisplaySettings { get; }

        /// <summary>
        /// Holds the debug configuration for the device memento
        /// </summary>
        IDebugConfiguration DebugConfiguration { get; }

        /// <summary>
        /// The instrument connection status.
        /// </summary>
        IEnumAttribute<ConnectionStatus> ConnectionStatus { get; }

        /// <summary>
        /// The attached attribute sources.
        /// </summary>
        IList<IAttributeSource> AttributeSources { get; }

        /// <summary>
        /// Gets the attributes assigned to each channel in the memento.
        /// </summary>
        IReadOnlyDictionary<IAttribute, IChannel> AttributesToChannels { get; }

        /// <summary>
        /// The chosen site number.
        /// </summary>
        int ChosenSite { get; set; }

        /// <summary>
        /// IsInteractionEnabled attribute for the instrument. 
        /// It determines when the UI is enabled or disabled.
        /// </summary>
        IBooleanAttribute IsInteractionEnabled { get; }

        /// <summary>
        /// Gets the service that provides pin map queries to user interface.
        /// </summary>
        IPinMapService PinMapService { get; }

        /// <summary>
        /// Initialize the memento.
        /// </summary>
        /// <param name="driverOperations">The driver operations.</param>
        void Initialize(IDriverOperations driverOperations);

        /// <summary>
        /// Creates a <see cref="IChannel"/> for the <paramref name="channelSpecification"/>.
        /// </summary>
        /// <param name="channelSpecification">The channel specification used to configure the channel.</param>
        /// <returns></returns>
        IChannel CreateChannel(IChannelSpecification channelSpecification);

        /// <summary>
        ///  Disable device list update for this particular instrument memento.
        /// </summary>
        void DisableInstrumentUpdate();

        /// <summary>
        /// Enable device list update for this particular instrument memento.
        /// </summary>
        void EnableInstrumentUpdate();

        /// <summary>
        /// When there are new devices added to the device list, this method is called with the list of added channels.
        /// </summary>
        /// <param name="channelList">The new channels added to the memento.</param>
        /// <param name="deviceListInformation">The device list of the instrument.</param>
        void OnChannelsAdded(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation);

        /// <summary>
        /// When there are devices removed from the device list, this method is called with the list of removed channels.
        /// </summary>
        /// <param name="channelList">The channels removed from the memento.</param>
        /// <param name="deviceListInformation">The device list of the instrument.</param>
        void OnChannelsRemoved(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation);

        /// <summary>
        /// When there are devices relinked in the device list, this method is called with the list of relinked channels.
        /// </summary>
        /// <param name="channelList">The channels relinked in the memento.</param>
        /// <param name="deviceListInformation">The device list of the instrument.</param>
        /// <param name="oldDeviceName">The old device name of the relinked device.</param>
        /// <param name="newDeviceName">The new device name of the relinked device.</param>
        void OnChannelsRelinked(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation, string oldDeviceName, string newDeviceName);

        /// <summary>
        /// Potentially updates the access of the attributes.
        /// </summary>
        /// <param name="initialize">if true, also initializes the highest/lowest access of the attributes.</param>
        void UpdateAttributeAccess(bool initialize);

        /// <summary>
        /// Adds the attribute source.
        /// </summary>
        /// <param name="attributeSource">The attribute source.</param>
        void AddAttributeSource(IAttributeSource attributeSource);

        /// <summary>
        /// Removes the attribute source.
        /// </summary>
        /// <param name="attributeSource">The attribute source.</param>
        void RemoveAttributeSource(IAttributeSource attributeSource);

        /// <summary>
        /// Gets the channel with the given name.
        /// </summary>
        /// <param name="channelName">The name of channel to get.</param>
        /// <returns>The specified channel.</returns>
        IChannel GetChannelByName(string channelName);

        /// <summary>
        /// Returns an IDisposable that guards changing the state of any of the memento's attributes.
        /// </summary>
        /// <returns></returns>
        IDisposable GuardStateChangeWatcher();

        /// <summary>
        /// Called when attribute sources are added to the memento.
        /// </summary>
        /// <param name="addedAttributeSources">The added attribute sources.</param>
        void OnAttributeSourcesAdded(IEnumerable<IAttributeSource> addedAttributeSources)
        {
        }

        /// <summary>
        /// Called when monitor mode change is requested. This will only be called when the instrument's monitor mode attribute is changed using VIs, 
        /// since the UI restricts setting monitor mode to off.
        /// </summary>
        void OnMonitorModeChangeRequested()
        {
        }
    }
}
