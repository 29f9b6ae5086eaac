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
        /// Logs a usage entry under the key, with the identifier that goes with the key; its values are text, or
        /// numbers, flags, lists and text.
        /// </summary>
        public static void LogUsage<T>(this CoreEventSource eventSource, string key, IDictionary<string, T> data, string identifier)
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
