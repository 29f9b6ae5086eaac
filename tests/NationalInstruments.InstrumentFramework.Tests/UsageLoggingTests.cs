using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class UsageLoggingTests
    {
        /// <summary>
        /// Collects the usage entries the usage stand-in writes as events: key, data and identifier.
        /// </summary>
        private sealed class UsageListener : EventListener
        {
            private readonly List<(string Key, string Data, string Identifier)> _entries = new List<(string, string, string)>();

            public IReadOnlyList<(string Key, string Data, string Identifier)> Entries
            {
                get { lock (_entries) { return _entries.ToList(); } }
            }

            protected override void OnEventSourceCreated(EventSource eventSource)
            {
                if (eventSource.Name == CoreEventSource.EventSourceName)
                {
                    EnableEvents(eventSource, EventLevel.Informational);
                }
            }

            protected override void OnEventWritten(EventWrittenEventArgs eventData)
            {
                if (eventData.EventName == nameof(CoreEventSource.UsageLogged))
                {
                    lock (_entries)
                    {
                        _entries.Add(((string)eventData.Payload[0], (string)eventData.Payload[1], (string)eventData.Payload[2]));
                    }
                }
            }
        }

        [Fact]
        public void CeipLoggerRecordsAnActionAndNullLoggerRecordsNothing()
        {
            using var listener = new UsageListener();

            ICeipLogger nullLogger = NullLogger.Instance;
            nullLogger.LogChannelCreated(3);
            nullLogger.LogError(-200);
            Assert.Empty(listener.Entries);

            ICeipLogger logger = new CeipLogger("Scope");
            logger.LogChannelCreated(3);

            var entry = Assert.Single(listener.Entries);
            Assert.Equal("IF_ACTION", entry.Key);
            Assert.Equal("{\"Action\":\"TaskDocument_Channel_Created\",\"NewChannelCount\":\"3\"}", entry.Data);
            Assert.False(string.IsNullOrEmpty(entry.Identifier));
        }

        [Fact]
        public void ErrorsWarningsAndProductIdentifiersAreLoggedInTheirOwnForm()
        {
            using var listener = new UsageListener();
            ICeipLogger logger = new CeipLogger("Scope");

            logger.LogError(-200);
            logger.LogWarning(Guid.Empty);
            logger.LogMonitorModeChanged(MonitorMode.Standalone, DebugStatus.NotDebugging, "PXI1Slot2", new ulong[] { 255, 4096 });
            logger.LogMonitorModeChanged(MonitorMode.Standalone, DebugStatus.NotDebugging, "PXI1Slot3", null);

            var entries = listener.Entries;
            Assert.Equal(4, entries.Count);
            Assert.Equal(("NG_INSTRUMENT_FRAMEWORK_ERRORS", "{\"Error\":-200}"), (entries[0].Key, entries[0].Data));
            Assert.Equal(("NG_INSTRUMENT_FRAMEWORK_WARNINGS", "{\"Warning\":\"00000000-0000-0000-0000-000000000000\"}"), (entries[1].Key, entries[1].Data));
            Assert.NotEqual(entries[0].Identifier, entries[1].Identifier);
            Assert.Contains("\"ProductIdentifiers\":\"0xFF,0x1000\"", entries[2].Data);
            Assert.Contains("\"ProductIdentifiers\":\"\"", entries[3].Data);
        }

        [Fact]
        public void UsageThatCarriesNothingIsNotLogged()
        {
            using var listener = new UsageListener();
            var logger = new CeipLogger("Scope");

            logger.LogMeasurementType(42);
            logger.LogRemoteServerCount(0);
            logger.LogLocalDevices(2, Enumerable.Empty<(string, string)>());
            logger.LogInstrumentPickerSearchAndFilter("  ", Strings.InstrumentPickerShowAllDiscoveredPanels, true);
            Assert.Empty(listener.Entries);

            logger.LogMeasurementType(DayOfWeek.Friday);
            logger.LogInstrumentPickerSearchAndFilter("DMM", Strings.InstrumentPickerShowAllDiscoveredPanels, false);
            Assert.Equal(2, listener.Entries.Count);
            Assert.Contains("\"NewType\":\"Friday\"", listener.Entries[0].Data);
        }
    }
}
