// Stand-in for NationalInstruments.Core.CoreEventSource of the maker's core assembly: writes the usage entries it is given as events.
using System.Diagnostics.Tracing;

namespace NationalInstruments.Core
{
    /// <summary>
    /// The core event source; usage data is written through it.
    /// </summary>
    [EventSource(Name = EventSourceName)]
    public sealed class CoreEventSource : EventSource
    {
        /// <summary>
        /// Name of the event source.
        /// </summary>
        public const string EventSourceName = "NI-Core";

        private CoreEventSource()
        {
        }

        /// <summary>
        /// Gets the one instance.
        /// </summary>
        public static CoreEventSource Log { get; } = new CoreEventSource();

        /// <summary>
        /// A usage entry: its key, its data, and the identifier sent with the key as given.
        /// </summary>
        [Event(1, Level = EventLevel.Informational)]
        public void UsageLogged(string key, string data, string identifier)
        {
            WriteEvent(1, key, data, identifier);
        }

        /// <summary>
        /// A usage counter was incremented.
        /// </summary>
        [Event(2, Level = EventLevel.Informational)]
        public void UsageCounted(string eventName)
        {
            WriteEvent(2, eventName);
        }
    }
}
