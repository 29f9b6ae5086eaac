// Stand-in for NationalInstruments.UsageDataLogging, the host's usage telemetry: entries go to CoreEventSource as they are, identifiers undecoded.
using System.Collections.Generic;
using System.Text.Json;
using NationalInstruments.Core;

namespace NationalInstruments.UsageDataLogging
{
    /// <summary>
    /// Logs usage data through the core event source.
    /// </summary>
    public static class UsageDataLoggingExtensions
    {
        /// <summary>
        /// Logs a usage entry under the key, with the identifier that goes with the key.
        /// </summary>
        public static void LogUsage(this CoreEventSource eventSource, string key, IDictionary<string, string> data, string identifier)
        {
            eventSource.UsageLogged(key, JsonSerializer.Serialize(data), identifier);
        }

        /// <summary>
        /// Logs a usage entry whose values are numbers, flags, lists or text.
        /// </summary>
        public static void LogUsage(this CoreEventSource eventSource, string key, IDictionary<string, object> data, string identifier)
        {
            eventSource.UsageLogged(key, JsonSerializer.Serialize(data), identifier);
        }

        /// <summary>
        /// Increments the usage counter of the event.
        /// </summary>
        public static void RecordUsageCount(this CoreEventSource eventSource, string eventName)
        {
            eventSource.UsageCounted(eventName);
        }
    }
}
