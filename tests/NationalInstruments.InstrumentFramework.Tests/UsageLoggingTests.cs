/*
 * Tests check the usage entries a CeipLogger writes, by capturing the core event source's events
 * with a listener and reading each UsageLogged event as a key, data and identifier tuple through
 * Usage. Each test opens the listener before making any logger calls so that the events are
 * caught. The tests pin down exact keys and JSON payloads, how the entries are told apart, and
 * which calls are expected to write nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class UsageLoggingTests
    {
        [Fact]
        public void CeipLoggerRecordsAnAction()
        {
            // The listener is disposed when the test ends, so each test sees only its own events.
            using var listener = new EventTracingTests.Listener(CoreEventSource.EventSourceName);
            ICeipLogger logger = new CeipLogger("Scope");
            logger.LogChannelCreated(3);

            // Assert.Single fails on zero entries as well as on more than one.
            var entry = Assert.Single(Usage(listener));
            Assert.Equal("IF_ACTION", entry.Key);
            // The channel count is expected as a quoted string, "3", whereas the error code below
            // is expected as a bare JSON number.
            Assert.Equal("{\"Action\":\"TaskDocument_Channel_Created\",\"NewChannelCount\":\"3\"}", entry.Data);
            Assert.False(string.IsNullOrEmpty(entry.Identifier));
        }

        [Fact]
        public void ErrorsWarningsAndProductIdentifiersAreLoggedInTheirOwnForm()
        {
            using var listener = new EventTracingTests.Listener(CoreEventSource.EventSourceName);
            ICeipLogger logger = new CeipLogger("Scope");

            logger.LogError(-200);
            logger.LogWarning(Guid.Empty);
            // Product identifiers are expected in hex, joined by commas with no spaces: 255
            // becomes 0xFF and 4096 becomes 0x1000.
            logger.LogMonitorModeChanged(MonitorMode.Standalone, DebugStatus.NotDebugging, "PXI1Slot2", new ulong[] { 255, 4096 });
            // A null identifier list is expected to log an empty string rather than be left out.
            logger.LogMonitorModeChanged(MonitorMode.Standalone, DebugStatus.NotDebugging, "PXI1Slot3", null);

            var entries = Usage(listener);
            Assert.Equal(4, entries.Count);
            Assert.Equal(("NG_INSTRUMENT_FRAMEWORK_ERRORS", "{\"Error\":-200}"), (entries[0].Key, entries[0].Data));
            Assert.Equal(("NG_INSTRUMENT_FRAMEWORK_WARNINGS", "{\"Warning\":\"00000000-0000-0000-0000-000000000000\"}"), (entries[1].Key, entries[1].Data));
            // Errors and warnings are expected to carry different identifiers.
            Assert.NotEqual(entries[0].Identifier, entries[1].Identifier);
            Assert.Contains("\"ProductIdentifiers\":\"0xFF,0x1000\"", entries[2].Data);
            Assert.Contains("\"ProductIdentifiers\":\"\"", entries[3].Data);
        }

        [Fact]
        public void UsageThatCarriesNothingIsNotLogged()
        {
            using var listener = new EventTracingTests.Listener(CoreEventSource.EventSourceName);
            var logger = new CeipLogger("Scope");

            // None of these four calls is expected to write anything: an int measurement type, a
            // remote server count of zero, an empty local device list, and a search text of only
            // whitespace.
            logger.LogMeasurementType(42);
            logger.LogRemoteServerCount(0);
            logger.LogLocalDevices(2, Enumerable.Empty<(string, string)>());
            logger.LogInstrumentPickerSearchAndFilter("  ", Strings.InstrumentPickerShowAllDiscoveredPanels, true);
            Assert.Empty(Usage(listener));

            // An enum measurement type is logged by its name, so Friday appears as "Friday".
            logger.LogMeasurementType(DayOfWeek.Friday);
            logger.LogInstrumentPickerSearchAndFilter("DMM", Strings.InstrumentPickerShowAllDiscoveredPanels, false);
            // Usage reads every event from the start each time it is called, so a count of two
            // also confirms that the first four calls wrote nothing.
            Assert.Equal(2, Usage(listener).Count);
            Assert.Contains("\"NewType\":\"Friday\"", Usage(listener)[0].Data);
        }

        /// <summary>
        /// The usage entries the usage stand-in wrote as events: key, data and identifier.
        /// </summary>
        private static List<(string Key, string Data, string Identifier)> Usage(EventTracingTests.Listener listener) =>
            listener.Events.Where(e => e.EventName == nameof(CoreEventSource.UsageLogged))
                .Select(e => ((string)e.Payload[0], (string)e.Payload[1], (string)e.Payload[2])).ToList();
    }
}
