/*
 * Supplies the demo instrument's memento to the framework base class. The constructor passes the
 * demo name, standalone monitor mode and empty display and debug settings up to the base. Every
 * channel hook is then switched off, returns an empty or null result, or does nothing, so the
 * memento carries only the settings the base class holds.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Debug;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.Example
{
    /// <summary>
    /// The demo instrument's settings: the framework's own (name, monitor mode, configuration) and no channels of
    /// its own.
    /// </summary>
    internal sealed class DemoMemento : BaseInstrumentMemento
    {
        /// <summary>
        /// DemoInstrument.CreateMemento supplies these services, passing the instrument itself as
        /// the query service; this constructor only forwards them.
        /// </summary>
        public DemoMemento(IChannelQueueManager channelQueueManager, IDriverAttributeFactory driverAttributeFactory, INameValidator nameValidator, IQueryService instrumentServices, IDeviceManager deviceManager)
            : base(Demo.InstrumentName, Converters.MonitorMode.Standalone, channelQueueManager, new EmptyDisplaySettings(), new EmptyDebugConfiguration(), driverAttributeFactory, nameValidator, instrumentServices, deviceManager)
        {
        }

        /// <summary>
        /// Adding, removing and enabling channels all report false, so the memento presents a fixed
        /// channel set.
        /// </summary>
        public override bool CanAddChannel => false;

        public override bool CanRemoveChannel => false;

        public override bool CanEnableDisableChannel => false;

        public override string ChannelType => "Voltage";

        public override int PreferredNumberOfChannels => 0;

        protected override string ChannelNameFormat => "Channel {0}";

        protected override string ChannelAliasFormat => "Channel {0}";

        /// <summary>
        /// An empty sequence, so there is no observer to tell about discovered devices.
        /// </summary>
        protected override IEnumerable<IDeviceDiscoveryObserver> DeviceDiscoveryObservers => Enumerable.Empty<IDeviceDiscoveryObserver>();

        public override void OnChannelsAdded(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation)
        {
        }

        public override void OnChannelsRemoved(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation)
        {
        }

        public override void OnChannelsRelinked(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation, string oldDeviceName, string newDeviceName)
        {
        }

        /// <summary>
        /// No attribute is offered for synchronization, and the configuration exchange hook below
        /// adds nothing beyond what the base class writes.
        /// </summary>
        protected override IEnumerable<IAttribute> CollectSynchronizedAttributes() => Enumerable.Empty<IAttribute>();

        protected override void ExchangeMementoConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
        }

        /// <summary>
        /// Returns null rather than building a channel, in line with channels not being addable.
        /// </summary>
        protected override IChannel CreateChannel(string name, string alias, int channelIndex, IChannelCollection channelCollection, IChannelSpecification specification) => null;

        protected override void UpdateAttributeAccessInternal(bool initialize)
        {
        }
    }
}
