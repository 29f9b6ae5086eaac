using System;

namespace NationalInstruments.InstrumentFramework.EventTracing
{
    /// <summary>
    /// Marks a method as the point where the named event is traced.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TracedEventAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TracedEventAttribute"/> class.
        /// </summary>
        /// <param name="tracedEvent">The event traced.</param>
        public TracedEventAttribute(Events tracedEvent)
        {
            Event = tracedEvent;
        }

        /// <summary>
        /// Gets the event traced.
        /// </summary>
        public Events Event { get; }
    }
}
