/*
 * Tests that a channel read from a saved configuration takes its device's product id and presence
 * from a device list built from JSON. With no source, an absent device or a device of unknown
 * presence, the channel is live and has a fixed product id. It also checks the rule that renames a
 * device inside trigger source strings, where a name is replaced only when it forms a whole path
 * segment.
 */
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The channel specification read from a saved configuration, and the trigger sources renamed with
    /// their device.
    /// </summary>
    public class ChannelsAndTimingTests
    {
        /// <summary>
        /// Writes the JSON with the lexicon's own key names, one object per device with its name,
        /// product id and presence as text such as Missing or DemoMode.
        /// </summary>
        internal static DeviceListInformation CreateDeviceList(params (string Name, ulong ProductId, string Presence)[] devices)
        {
            var lexicon = new DeviceListLexicon();
            var json = new JObject
            {
                [lexicon.FormatVersion] = 1,
                [lexicon.ApplicationFormatVersion] = 18.0,
                [lexicon.Devices] = new JArray(devices.Select(device => new JObject
                {
                    [lexicon.DeviceName] = device.Name,
                    [lexicon.ProductId] = device.ProductId,
                    [lexicon.DevicePresence] = device.Presence,
                })),
            };
            return new DeviceListInformation(new DeviceManager(new TestDriverFactory(), null), json.ToString(), true);
        }

        /// <summary>
        /// Reads a channel named ai0 with alias Input and with its index given as the string "2",
        /// which the specification turns into the int 2; a null source leaves the source key out.
        /// </summary>
        private static ChannelSpecificationByConfiguration ReadChannel(string source, DeviceListInformation deviceList)
        {
            var lexicon = new OfflineConfigurationLexicon();
            var channel = new JObject { [lexicon.ChannelName] = "ai0", [lexicon.ChannelAlias] = "Input", [lexicon.ChannelIndex] = "2" };
            if (source != null)
            {
                channel[lexicon.ChannelSource] = source;
            }

            return new ChannelSpecificationByConfiguration(lexicon, channel, deviceList);
        }

        [Fact]
        public void ChannelSpecificationTakesPresenceAndProductOfItsDeviceFromTheDeviceList()
        {
            // Dev1 is missing and Dev2 runs in demo mode, and each channel takes presence and
            // product id from the device named before the slash of its source.
            var deviceList = CreateDeviceList(("Dev1", 0x7A4, "Missing"), ("Dev2", 0x7A5, "DemoMode"));

            var onMissingDevice = ReadChannel("Dev1/ai0", deviceList);
            var onDemoDevice = ReadChannel("Dev2/ai3", deviceList);

            Assert.Equal((0x7A4ul, DevicePresence.Missing), (onMissingDevice.ProductIdentifier, onMissingDevice.DevicePresence));
            Assert.Equal((0x7A5ul, DevicePresence.DemoMode), (onDemoDevice.ProductIdentifier, onDemoDevice.DevicePresence));
            // Source keeps its own channel segment, ai3, while Name stays the configured ai0.
            Assert.Equal(("Dev2/ai3", "ai0", "Input", 2), (onDemoDevice.Source, onDemoDevice.Name, onDemoDevice.Alias, onDemoDevice.Index));
            // The configuration names no server, so the channel's server is the default
            // identifier.
            Assert.Equal(GrpcDeviceServerIdentifier.Default, onDemoDevice.Server);
        }

        [Fact]
        public void ChannelSpecificationWithoutSourceOrWithAnAbsentDeviceIsLiveWithTheFixedProduct()
        {
            // Dev9 is not in the list and Dev3 has presence Unknown; in both cases, and with no
            // source, the channel reads as live with product id 4294963202.
            var deviceList = CreateDeviceList(("Dev1", 0x7A4, "Missing"), ("Dev3", 0x7A6, "Unknown"));

            foreach (var source in new[] { null, "Dev9/ai0", "Dev3/ai0" })
            {
                var specification = ReadChannel(source, deviceList);
                Assert.Equal((4294963202ul, DevicePresence.Live), (specification.ProductIdentifier, specification.DevicePresence));
            }
        }

        // TryUpdateTriggerSourceAttributeForRenamedDevice rebuilds the choices as EnumValueInformation, whose icon is
        // a WPF image, so only the rename rule it applies to the value and to each choice runs here.
        [Fact]
        public void RenamedDeviceRenamesOnlyTheSegmentsThatNameIt()
        {
            // Dev1 is replaced when it is the first segment, when it follows a leading slash, or
            // when it is the whole string.
            Assert.Equal("Dev2/PFI0", TriggerConfigurationUtilities.UpdateTriggerSourceForNewName("Dev1/PFI0", "Dev1", "Dev2"));
            Assert.Equal("/Dev2/ai/StartTrigger", TriggerConfigurationUtilities.UpdateTriggerSourceForNewName("/Dev1/ai/StartTrigger", "Dev1", "Dev2"));
            Assert.Equal("Dev2", TriggerConfigurationUtilities.UpdateTriggerSourceForNewName("Dev1", "Dev1", "Dev2"));
            // Dev10 only starts with Dev1, and PXI1Slot2 has no Dev1 segment, so both stay
            // unchanged.
            Assert.Equal("Dev10/PFI1", TriggerConfigurationUtilities.UpdateTriggerSourceForNewName("Dev10/PFI1", "Dev1", "Dev2"));
            Assert.Equal("PXI1Slot2", TriggerConfigurationUtilities.UpdateTriggerSourceForNewName("PXI1Slot2", "Dev1", "Dev2"));
        }
    }
}
