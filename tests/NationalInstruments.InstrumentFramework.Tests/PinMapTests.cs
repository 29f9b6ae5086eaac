/*
 * Tests the process-wide pin map service singleton by writing pin map XML into a temporary
 * directory and parsing it. A forced parse of an empty path resets the singleton after each test,
 * so each test starts with no map loaded. The tests cover what a loaded map exposes, filtering
 * connections by site, and how a failed validation blocks unforced parses.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public sealed class PinMapTests : IDisposable
    {
        /// <summary>
        /// Two instruments, three pins, of which VCC is a system pin, and two sites. SMU1 channels
        /// 0 and 1 carry VDD for sites 0 and 1, channel 3 carries VCC for every site, and Digital1
        /// channel 0 routes DATA to both sites.
        /// </summary>
        internal const string PinMapXml =
            @"<?xml version=""1.0"" encoding=""utf-8""?>
<PinMap schemaVersion=""1.1"" xmlns=""http://www.ni.com/TestStand/SemiconductorModule/PinMap.xsd"">
  <Instruments>
    <NIDCPowerInstrument name=""SMU1"" numberOfChannels=""4"">
      <ChannelGroup name=""CommonDCPowerChannelGroup"" channels=""0,1,2,3"" />
    </NIDCPowerInstrument>
    <NIDigitalPatternInstrument name=""Digital1"" numberOfChannels=""32"" />
  </Instruments>
  <Pins>
    <DUTPin name=""VDD"" />
    <DUTPin name=""DATA"" />
    <SystemPin name=""VCC"" />
  </Pins>
  <Sites>
    <Site siteNumber=""0"" />
    <Site siteNumber=""1"" />
  </Sites>
  <Connections>
    <Connection pin=""VDD"" siteNumber=""0"" instrument=""SMU1"" channel=""0"" />
    <Connection pin=""VDD"" siteNumber=""1"" instrument=""SMU1"" channel=""1"" />
    <SystemConnection pin=""VCC"" instrument=""SMU1"" channel=""3"" />
    <MultiplexedConnection instrument=""Digital1"" channel=""0"">
      <MultiplexedDUTPinRoute pin=""DATA"" siteNumber=""0"" />
      <MultiplexedDUTPinRoute pin=""DATA"" siteNumber=""1"" />
    </MultiplexedConnection>
  </Connections>
</PinMap>";

        /// <summary>
        /// CreateTempSubdirectory makes a fresh uniquely named directory for each test instance.
        /// </summary>
        private readonly string _directory = Directory.CreateTempSubdirectory("pinmap").FullName;

        public void Dispose()
        {
            // A forced parse of an empty path clears the map loaded by the test before the
            // directory is deleted.
            GlobalPreferencesPinMapService.Instance.TryParse(string.Empty, true);
            Directory.Delete(_directory, true);
        }

        internal static string WritePinMap(string directory, string name, string content)
        {
            var path = Path.Combine(directory, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void LoadedPinMapGivesSitesDevicesConnectionsAndSystemPins()
        {
            var path = WritePinMap(_directory, "Board.pinmap", PinMapXml);
            var service = GlobalPreferencesPinMapService.Instance;

            // The second argument forces the parse.
            Assert.True(service.TryParse(path, true));

            Assert.Equal(new[] { 0, 1 }, service.Sites);
            Assert.Equal(new[] { "SMU1", "Digital1" }, service.Devices);
            Assert.Equal(Path.GetFullPath(path), service.FullFilePath);
            Assert.True(service.ContainsSystemPins);
            // The multiplexed connection appears once, after the plain and system connections.
            Assert.Equal(new[] { "VDD", "VDD", "VCC", "DATA" }, service.Connections.Select(connection => connection.Pin.Name));

            // Connections are grouped by source, then by site; a multiplexed channel serves both sites.
            var bySource = service.ConnectionsBySourceAndSite;
            // Keys are "instrument/channel".
            Assert.Equal(new[] { "Digital1/0", "SMU1/0", "SMU1/1", "SMU1/3" }, bySource.Keys.OrderBy(key => key, StringComparer.Ordinal));
            Assert.Equal(new[] { 1 }, bySource["SMU1/1"].Keys);
            Assert.Equal("VDD", bySource["SMU1/1"][1].Single().Pin.Name);
            // The system connection is filed under site -1.
            Assert.Equal(new[] { -1 }, bySource["SMU1/3"].Keys);
            Assert.Equal(new[] { 0, 1 }, bySource["Digital1/0"].Keys);
        }

        [Fact]
        public void ConnectionsAreFilteredBySiteKeepingSystemPins()
        {
            var service = GlobalPreferencesPinMapService.Instance;
            Assert.True(service.TryParse(WritePinMap(_directory, "Board.pinmap", PinMapXml), true));

            string[] ChannelsOfSite(int site) => service.Connections
                .Where(connection => PinMapHelpers.IsSelectedSiteOrSystemPin(connection, site))
                .Select(connection => connection.Instrument.GetResourceName() + "/" + connection.Channel)
                .ToArray();

            // A site keeps its own connections, the system connection, and the multiplexed channel
            // that serves it.
            Assert.Equal(new[] { "SMU1/0", "SMU1/3", "Digital1/0" }, ChannelsOfSite(0));
            Assert.Equal(new[] { "SMU1/1", "SMU1/3", "Digital1/0" }, ChannelsOfSite(1));
            // Site 7 is not in the map, so only the system connection remains.
            Assert.Equal(new[] { "SMU1/3" }, ChannelsOfSite(7));
            // The value -32768 selects all four connections.
            Assert.Equal(4, ChannelsOfSite(-32768).Length);
        }

        [Fact]
        public void InvalidPinMapFailsValidationAndIsNotRetriedUntilForced()
        {
            var valid = WritePinMap(_directory, "Board.pinmap", PinMapXml);
            // A copy whose site-1 connection names CLK, a pin the map never declares, so
            // validation fails and its message names CLK.
            var invalid = WritePinMap(_directory, "Broken.pinmap", PinMapXml.Replace(@"pin=""VDD"" siteNumber=""1""", @"pin=""CLK"" siteNumber=""1"""));
            var service = GlobalPreferencesPinMapService.Instance;
            var changes = 0;
            EventHandler onChanged = (sender, e) => changes++;
            service.ActivePinMapChanged += onChanged;
            try
            {
                // The static helper validates a file by path.
                Assert.True(PinMapServiceHelpers.TryValidate(valid).IsValid());
                // A result without an error message is valid, as its constructor documents.
                Assert.True(new ValidationResult(null).IsValid());
                var result = PinMapServiceHelpers.TryValidate(invalid);
                Assert.False(result.IsValid());
                Assert.Contains("CLK", result.ErrorMessage);
                Assert.False(service.TryValidate(invalid).IsValid());

                Assert.True(service.TryParse(valid, true));
                // A failed parse drops the earlier map, so it has no connections and no system
                // pins.
                Assert.False(service.TryParse(invalid, true));
                Assert.Empty(service.Connections);
                Assert.False(service.ContainsSystemPins);
                // Both the successful and the failed parse raised the event.
                Assert.Equal(2, changes);

                // A failed parse is not retried, even for another file, until a refresh is forced.
                Assert.False(service.TryParse(valid, false));
                // Forcing the parse lifts the block, and the valid map loads again with its four
                // connections.
                Assert.True(service.TryParse(valid, true));
                Assert.Equal(4, service.Connections.Count());
            }
            finally
            {
                // The service is a singleton that outlives this test, so the handler must be
                // detached.
                service.ActivePinMapChanged -= onChanged;
            }
        }
    }
}
