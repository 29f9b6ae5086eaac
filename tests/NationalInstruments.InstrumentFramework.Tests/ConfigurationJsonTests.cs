/*
 * Tests that an instrument's saved device list and its units configuration survive a trip through
 * JSON. Each device-list test builds a fresh device manager with three devices. It fills a
 * DeviceListInformation from that manager, then reloads or edits the list and checks names,
 * servers, product identifiers and presence. Devices are keyed by name together with server, so
 * the two Dev1 entries stay apart. Format-version checks use the key names a DeviceListLexicon
 * supplies. The last two tests export a ConfigurationRoot's two unit settings, import them into
 * new units, and check that a JSON with no instrument section leaves units unchanged.
 */
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The device list saved with an instrument's configuration, as the instrument manager builds it over the
    /// instrument's device manager.
    /// </summary>
    public class ConfigurationJsonTests
    {
        /// <summary>
        /// Two remote servers, one on the default port and one on port 5000, so that a device name
        /// can repeat across servers and still be told apart.
        /// </summary>
        private static readonly GrpcDeviceServerIdentifier _serverA = new GrpcDeviceServerIdentifier("server-a", GrpcDeviceServerIdentifier.DefaultPort);
        private static readonly GrpcDeviceServerIdentifier _serverB = new GrpcDeviceServerIdentifier("server-b", 5000);

        /// <summary>
        /// Holds three devices: a Dev1 that the round-trip test expects Live on the default server,
        /// a demo-mode Dev1 on server-a, and a Missing Dev2 on server-b.
        /// </summary>
        private static DeviceManager CreateDeviceManager()
        {
            var deviceManager = new DeviceManager(new InstrumentManagerTests.TestPluginDriverFactory(), null);
            deviceManager.AddDevices(new IDeviceCreationInformation[]
            {
                TestDevices.Create("Dev1"),
                new OfflineDeviceCreationInformation("Dev1", TestDevices.ProductId, DeviceType.Device, DevicePresence.DemoMode, _serverA),
                new OfflineDeviceCreationInformation("Dev2", TestDevices.ProductId, DeviceType.Device, DevicePresence.Missing, _serverB),
            });
            return deviceManager;
        }

        /// <summary>
        /// Starts from no JSON and adds every device the manager knows. The final true is what lets
        /// the list take devices; WithoutOfflineDevicesTheListIsIgnored shows that false keeps it
        /// empty.
        /// </summary>
        private static DeviceListInformation CreateDeviceList(DeviceManager deviceManager)
        {
            var deviceList = new DeviceListInformation(deviceManager, null, true);
            foreach (var device in deviceManager.DeviceIdentificationInformations)
            {
                deviceList.AddDevice(device);
            }

            return deviceList;
        }

        [Fact]
        public void DeviceListRoundTripsThroughJson()
        {
            var deviceManager = CreateDeviceManager();
            string json = CreateDeviceList(deviceManager).JsonString;

            // Reloading with the same device manager must restore every saved entry, including
            // presence, from the JSON alone.
            var loaded = new DeviceListInformation(deviceManager, json, true);

            // Sorting by name, then by server display name, makes the comparison independent of
            // the order in which the JSON stores devices.
            var saved = loaded.DeviceIdentifiers
                .OrderBy(device => device.Name).ThenBy(device => device.Server.DisplayName)
                .Select(device => (device.Name, device.Server, loaded.GetProductIdentifierForDevice(device), loaded.GetDevicePresenceForDevice(device)));
            Assert.Equal(
                new[]
                {
                    ("Dev1", GrpcDeviceServerIdentifier.Default, TestDevices.ProductId, DevicePresence.Live),
                    ("Dev1", _serverA, TestDevices.ProductId, DevicePresence.DemoMode),
                    ("Dev2", _serverB, TestDevices.ProductId, DevicePresence.Missing),
                },
                saved);
            // Each of the three servers is reported once, even though Dev1 appears on two of them.
            Assert.Equal(new[] { GrpcDeviceServerIdentifier.Default, _serverA, _serverB }, loaded.GetServersForDevices().OrderBy(server => server.DisplayName));
            Assert.True(loaded.AnyDevicesInDemoMode);
            Assert.True(loaded.AnyDevicesMissing);
            // Writing the reloaded list must give the same text, so the serialization is stable.
            Assert.Equal(json, loaded.JsonString);
        }

        [Fact]
        public void DevicesAreMatchedByNameAndServer()
        {
            var deviceManager = CreateDeviceManager();
            var deviceList = CreateDeviceList(deviceManager);
            var remoteDevice = new DeviceIdentificationInformation("Dev1", TestDevices.ProductId, _serverA);

            // Only the Dev1 on server-a turns Live; the Dev1 on the default server has the same
            // name but a different server and is untouched.
            deviceList.UpdateDevicePresenceForDevice(remoteDevice, DevicePresence.Live);
            // This update carries product identifier 0x999, and the test expects Dev2 to stay
            // Missing afterwards.
            deviceList.UpdateDevicePresenceForDevice(new DeviceIdentificationInformation("Dev2", 0x999, _serverB), DevicePresence.Live);
            deviceList.RemoveDevice(new DeviceIdentificationInformation("Dev1", TestDevices.ProductId, GrpcDeviceServerIdentifier.Default));

            Assert.Equal(DevicePresence.Live, deviceList.GetDevicePresenceForDevice(remoteDevice));
            Assert.Equal(DevicePresence.Missing, deviceList.GetDevicePresenceForDevice(new DeviceIdentifier("Dev2", _serverB)));
            // After removal, asking about the removed device gives Unknown presence rather than
            // throwing, and the product identifier query gives the fixed value asserted next.
            Assert.Equal(DevicePresence.Unknown, deviceList.GetDevicePresenceForDevice(new DeviceIdentifier("Dev1", GrpcDeviceServerIdentifier.Default)));
            Assert.Equal(4294963202ul, deviceList.GetProductIdentifierForDevice(new DeviceIdentifier("Dev1", GrpcDeviceServerIdentifier.Default)));
            // The only demo-mode device was made Live, so no device is left in demo mode.
            Assert.False(deviceList.AnyDevicesInDemoMode);
        }

        [Fact]
        public void RenamingADeviceMovesItToTheNewServer()
        {
            var deviceManager = CreateDeviceManager();
            var deviceList = CreateDeviceList(deviceManager);

            // The new identity names a different server, so the entry leaves server-a and keeps
            // its demo-mode presence under the new name.
            deviceList.UpdateDeviceName(
                new DeviceIdentificationInformation("Dev1", TestDevices.ProductId, _serverA),
                new DeviceIdentificationInformation("Renamed", TestDevices.ProductId, GrpcDeviceServerIdentifier.Default));

            // The rename is checked after reloading from JSON, which shows it was written into the
            // saved text.
            var reloaded = new DeviceListInformation(deviceManager, deviceList.JsonString, true);
            Assert.Equal(DevicePresence.DemoMode, reloaded.GetDevicePresenceForDevice(new DeviceIdentifier("Renamed", GrpcDeviceServerIdentifier.Default)));
            Assert.DoesNotContain(reloaded.DeviceIdentifiers, device => device.Server.Equals(_serverA));
        }

        [Fact]
        public void OlderCompatibleDeviceListLoads()
        {
            var lexicon = new DeviceListLexicon();
            // The tuple gives a name, a product identifier and a presence text, which the
            // assertions below read back; the entry has no server of its own.
            var deviceList = ChannelsAndTimingTests.CreateDeviceList(("Dev3", 0x7A4, "Missing"));

            var device = Assert.Single(deviceList.DeviceIdentifiers);
            // An entry without a server is expected to load onto the default server.
            Assert.Equal(new DeviceIdentifier("Dev3", GrpcDeviceServerIdentifier.Default), device);
            Assert.Equal(0x7A4ul, deviceList.GetProductIdentifierForDevice(device));
            Assert.True(deviceList.AnyDevicesMissing);
            // The rewritten JSON is expected to carry application format version 18.0.
            Assert.Equal(18.0, (double)JObject.Parse(deviceList.JsonString)[lexicon.ApplicationFormatVersion]);
        }

        [Fact]
        public void NewerFormatIsRejectedAndIncompleteListsStartEmpty()
        {
            var lexicon = new DeviceListLexicon();
            // A format version one above the canonical one means a newer application wrote the
            // list, so loading must throw instead of guessing.
            var newer = new JObject { [lexicon.FormatVersion] = lexicon.CanonicalVersion + 1, [lexicon.Devices] = new JArray() };

            Assert.Throws<MinimumApplicationVersionException>(() => new DeviceListInformation(new DeviceManager(new TestDriverFactory(), null), newer.ToString(), true));

            // A list with devices but no format version is not loaded. The result is empty and is
            // written back at the canonical version.
            var withoutVersion = new JObject { [lexicon.Devices] = new JArray(new JObject { [lexicon.DeviceName] = "Dev1" }) };
            var deviceList = new DeviceListInformation(new DeviceManager(new TestDriverFactory(), null), withoutVersion.ToString(), true);
            Assert.Empty(deviceList.DeviceIdentifiers);
            Assert.Equal(lexicon.CanonicalVersion, lexicon.GetFormatVersionFromJson(JObject.Parse(deviceList.JsonString)));
        }

        [Fact]
        public void WithoutOfflineDevicesTheListIsIgnored()
        {
            var deviceManager = CreateDeviceManager();
            string json = CreateDeviceList(deviceManager).JsonString;

            // With false, the list ignores both the loaded devices and later AddDevice calls. It
            // hands back the incoming JSON unchanged.
            var deviceList = new DeviceListInformation(deviceManager, json, false);
            deviceList.AddDevice(new DeviceIdentificationInformation("Dev9", 1, GrpcDeviceServerIdentifier.Default));

            Assert.Empty(deviceList.DeviceIdentifiers);
            Assert.Equal(DevicePresence.Unknown, deviceList.GetDevicePresenceForDevice(new DeviceIdentifier("Dev1", _serverA)));
            // Both sides are parsed and re-serialized so that only content is compared, not
            // whitespace.
            Assert.Equal(JObject.Parse(json).ToString(), JObject.Parse(deviceList.JsonString).ToString());
        }

        [Fact]
        public void ConfigurationRootExportsAndImportsBothConfigurations()
        {
            var lexicon = new OfflineConfigurationLexicon();
            var json = new JObject();
            // Instrument units in volts and driver units in volts and seconds; true exports both
            // into the empty JSON object.
            new ConfigurationRoot(UnitsFactory.CreateMetricUnits(Units.Volts), new MetricUnits(Units.Volts, Units.Seconds, true))
                .ExchangeConfiguration(lexicon, json, true);

            // The export nests the instrument under its own key, with a category, next to the
            // format versions at the top level.
            var instrument = (JObject)json[lexicon.Instrument];
            Assert.Equal(lexicon.CanonicalVersion, lexicon.GetFormatVersionFromJson(json));
            Assert.Equal(lexicon.ApplicationVersion, (double)json[lexicon.ApplicationFormatVersion]);
            Assert.Equal(lexicon.InstrumentCategory, (string)instrument[lexicon.Category]);

            var instrumentUnits = UnitsFactory.CreateMetricUnits(Units.None);
            var driverUnits = UnitsFactory.CreateMetricUnits(Units.None);
            // Importing, with false, goes through a string and BaseLexicon.ParseJson so the read
            // path sees what a saved file would give. The units start as None, so any match below
            // comes from the JSON.
            new ConfigurationRoot(instrumentUnits, driverUnits).ExchangeConfiguration(lexicon, BaseLexicon.ParseJson(json.ToString()), false);

            Assert.Equal(UnitsFactory.CreateMetricUnits(Units.Volts).FormattedUnits, instrumentUnits.FormattedUnits);
            Assert.Equal(new MetricUnits(Units.Volts, Units.Seconds, true).FormattedUnits, driverUnits.FormattedUnits);
        }

        [Fact]
        public void ConfigurationWithoutAnInstrumentImportsNothing()
        {
            var lexicon = new OfflineConfigurationLexicon();
            var units = UnitsFactory.CreateMetricUnits(Units.Volts);

            // With no instrument section to read, the import must leave the instrument units as
            // they were; no driver units are passed.
            new ConfigurationRoot(units, null).ExchangeConfiguration(lexicon, BaseLexicon.ParseJson(BaseLexicon.EmptyJsonString), false);

            Assert.Equal(UnitsFactory.CreateMetricUnits(Units.Volts).FormattedUnits, units.FormattedUnits);
        }
    }
}
