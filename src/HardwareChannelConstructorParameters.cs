/*
 * Bundles the arguments for building a hardware channel: all base channel parameters plus a
 * device-capabilities object, which the HardwareChannel constructor copies into its
 * DeviceCapabilities property.
 */
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
    public sealed class HardwareChannelConstructorParameters<TDeviceCapabilities> : ChannelConstructorParameters where TDeviceCapabilities : IDeviceCapabilities
    {
        /// <summary>
        /// All arguments except capabilities go unchanged to the base parameters.
        /// </summary>
        public HardwareChannelConstructorParameters(string name, string alias, string source, int channelIndex, IChannelCollection channelCollection, INameValidator nameValidator,
            ulong productIdentifier, DevicePresence devicePresence, TDeviceCapabilities capabilities, IQueryService instrumentServices)
            : base(name, alias, source, channelIndex, channelCollection, nameValidator, productIdentifier, devicePresence, instrumentServices)
        {
            Capabilities = capabilities;
        }

        /// <summary>
        /// Set only in the constructor, so it cannot change afterwards.
        /// </summary>
        public TDeviceCapabilities Capabilities { get; }
    }
}
