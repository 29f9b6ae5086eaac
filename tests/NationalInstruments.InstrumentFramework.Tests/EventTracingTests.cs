/*
 * Checks that the framework's event source writes events a listener can capture. One test gets the
 * source name through a MEF export and expects an error-level event when work is scheduled on a
 * sequencer that has already been shut down. The other test generates the source's manifest in
 * strict mode and checks the payload order of the exception event. The nested Listener turns on
 * verbose events for every source with a given name, both existing sources and ones created later,
 * and queues only that source's events. Each test must create it before causing the events.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.Tracing;
using System.Linq;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.PlatformFramework;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class EventTracingTests
    {
        [Fact]
        public void WorkScheduledAfterShutdownIsTracedByTheExportedSource()
        {
            // The catalog holds only the provider type, so the IEventSourceProvider export
            // resolves to it alone. Reading the name from the export, rather than from the
            // constant, also covers the export itself.
            var container = new CompositionContainer(new TypeCatalog(typeof(InstrumentFrameworkEventSourceProvider)));
            var sourceName = container.GetExportedValue<IEventSourceProvider>().EventSourceName;
            // The listener only records events written after it enables the source, so it has to
            // exist before the shutdown and scheduling below.
            using var listener = new Listener(sourceName);

            var sequencer = new SynchronousWorkSequencer();
            // Shutting down first means the scheduling on the next line happens after the queue
            // has stopped accepting work. That is the situation the event name checked below
            // describes.
            sequencer.Shutdown();
            sequencer.ScheduleWorkItems(new[] { WorkItem.CreateMainThreadWorkItem(() => { }) }, new NoopWorkObserver());

            // Contains, rather than Single, lets other events from the same source sit in the
            // queue without failing the test.
            Assert.Contains(listener.Events, e => e.EventName == "TaskScheduledAfterWorkQueueCompletedAdding" && e.Level == EventLevel.Error);
        }

        [Fact]
        public void EventIdsAndPayloadsMatchTheirDeclarations()
        {
            // With EventManifestOptions.Strict, generation raises an exception when the event
            // methods and their declarations disagree, so this line alone fails on a mismatched ID
            // or payload.
            var manifest = EventSource.GenerateManifest(typeof(InstrumentFrameworkEventSource), string.Empty, EventManifestOptions.Strict);
            Assert.Contains("NI-InstrumentFramework", manifest);

            using var listener = new Listener(InstrumentFrameworkEventSource.EventSourceName);
            // The message is unique to this test, so the Single below matches only the event this
            // test wrote, even if other code logs exceptions through the same source.
            var exception = new InvalidOperationException("boom in EventIdsAndPayloadsMatchTheirDeclarations");
            InstrumentFrameworkEventSource.Log.ExceptionOccurred(exception, "Caller");
            // Payload[1] is expected to be a string containing the exception message and
            // Payload[0] the caller name. Together they pin the order of the event's arguments.
            var written = listener.Events.Single(e => e.EventName == "ExceptionOccurred" && ((string)e.Payload[1]).Contains(exception.Message));
            Assert.Equal("Caller", written.Payload[0]);
        }

        /// <summary>
        /// Collects the events of one named event source, at every level down to Verbose.
        /// </summary>
        internal sealed class Listener : EventListener
        {
            private readonly string _name;

            public Listener(string name)
            {
                _name = name;
                // The EventListener base constructor reports existing sources to
                // OnEventSourceCreated before _name is assigned, so that check fails for them.
                // This loop enables those sources afterwards.
                foreach (var source in EventSource.GetSources().Where(s => s.Name == name))
                {
                    EnableEvents(source, EventLevel.Verbose);
                }
            }

            /// <summary>
            /// Events can be written from any thread, so a concurrent queue is used instead of a
            /// list.
            /// </summary>
            public ConcurrentQueue<EventWrittenEventArgs> Events { get; } = new ConcurrentQueue<EventWrittenEventArgs>();

            protected override void OnEventSourceCreated(EventSource eventSource)
            {
                // Catches sources created after the listener, which the constructor loop cannot
                // have seen.
                if (eventSource.Name == _name)
                {
                    EnableEvents(eventSource, EventLevel.Verbose);
                }
            }

            protected override void OnEventWritten(EventWrittenEventArgs eventData)
            {
                // Enabling is per source, but this filter keeps the queue limited to the named
                // source.
                if (eventData.EventSource.Name == _name)
                {
                    Events.Enqueue(eventData);
                }
            }
        }
    }
}
