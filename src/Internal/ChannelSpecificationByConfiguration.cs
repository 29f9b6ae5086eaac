using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class ChannelSpecificationByConfiguration : ChannelSpecification
    {
        /// <summary>
        /// Every identity field is read through the lexicon, so the container layout is interpreted
        /// only by the lexicon passed in.
        /// </summary>
        public ChannelSpecificationByConfiguration(IConfigurationLexicon lexicon, JContainer container, DeviceListInformation deviceListInformation)
        {
            Lexicon = lexicon;
            Container = container;
            Function = lexicon.GetFunction(container);
            Source = lexicon.GetSource(container);
            Name = lexicon.GetName(container);
            Alias = lexicon.GetAlias(container);
            Server = GrpcDeviceServerIdentifier.FromConfigurationLexicon(lexicon, container);
            // A missing or non-numeric index is stored as -1.
            Index = int.TryParse(lexicon.GetIndex(container), out var index) ? index : -1;
            if (Source == null)
            {
                //This is the case where we have been explicitly asked to create the adapter with a null source.
                ProductIdentifier = 4294963202ul;
                // A null source gives the fixed product identifier and marks the device Live, so
                // no device list lookup is made.
                DevicePresence = DevicePresence.Live;
            }
            else
            {
                // The device name is taken from the channel source and paired with the gRPC
                // server, so identical names on different servers are looked up as different
                // devices.
                DeviceIdentifier deviceIdentifier = new DeviceIdentifier(Source.GetDeviceNameFromChannelSource(), Server);
                ProductIdentifier = deviceListInformation.GetProductIdentifierForDevice(deviceIdentifier);
                DevicePresence = deviceListInformation.GetDevicePresenceForDevice(deviceIdentifier);
                // Absent devices, and devices already reporting the fixed identifier, are treated
                // exactly like the null-source case.
                if (DevicePresence == DevicePresence.Unknown || ProductIdentifier == 4294963202ul)
                {
                    //These are cases where we have been asked to create the adapter with a non-null source, but the source doesn't matter,
                    //because we aren't actually interacting with the device.
                    ProductIdentifier = 4294963202ul;
                    DevicePresence = DevicePresence.Live;
                }
            }
        }

        public IConfigurationLexicon Lexicon { get; private set; }

        public JContainer Container { get; private set; }

        public GrpcDeviceServerIdentifier Server { get; }
    }
}
