/*
 * Builds a channel specification from a channel's active function (empty if none), product
 * identifier as ulong and device presence, keeping the channel.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal class ChannelSpecificationByChannel: ChannelSpecification
    {
        public ChannelSpecificationByChannel(IChannel channel):
            base(null, channel.ActiveFunction == null ? String.Empty : channel.ActiveFunction.CurrentValue, (ulong)channel.ProductIdentifier.CurrentValue, channel.DevicePresence)
        {
            Channel = channel;
        }

        public IChannel Channel { get; private set; }
    }
}
