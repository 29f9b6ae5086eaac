using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NationalInstruments.InstrumentFramework.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class WorkSequencingTests
    {
        [Fact]
        public void WorkItemsRunInOrderOnTheirContexts()
        {
            using var mainContext = new SingleThreadContext();
            var sequencer = mainContext.Invoke(() => WorkSequencer.CreateAsynchronousWorkSequencer());
            var runs = new ConcurrentQueue<(string Name, bool OnMain)>();
            var observer = new AwaitableWorkObserver("test");
            var items = new List<WorkItem>
            {
                WorkItem.CreateBackgroundWorkItem(() => runs.Enqueue(("first", mainContext.IsCurrent))),
                WorkItem.CreateMainThreadWorkItem(() => runs.Enqueue(("second", mainContext.IsCurrent))),
                WorkItem.CreateBackgroundWorkItem(() => runs.Enqueue(("third", mainContext.IsCurrent))),
            };

            sequencer.ScheduleWorkItems(items, observer);

            Assert.True(observer.WaitForCompletedWorkAsync().Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { ("first", false), ("second", true), ("third", false) }, runs.ToArray());
            sequencer.Shutdown();
        }

        [Fact]
        public void CancelledSequenceSkipsTheRestButRunsUnconditionalItems()
        {
            var sequencer = new SynchronousWorkSequencer();
            var ran = new List<string>();
            var observer = new RecordingObserver();
            var token = sequencer.ScheduleWorkItems(new[]
            {
                WorkItem.CreateMainThreadWorkItem(() => ran.Add("first")),
                WorkItem.CreateMainThreadWorkItem(() => ran.Add("skipped")),
                WorkItem.CreateMainThreadWorkItem(() => ran.Add("cleanup"), executeUnconditionally: true),
            }, observer);

            sequencer.RunNextWorkItem();
            token.CancelWork();
            sequencer.RunAllWorkItems();

            Assert.Equal(new[] { "first", "cleanup" }, ran);
            Assert.Equal(new[] { "canceled" }, observer.Events);
        }

        [Fact]
        public void ExceptionsAreAggregatedAndReachTheObserver()
        {
            var sequencer = new SynchronousWorkSequencer();
            var observer = new RecordingObserver();
            var skipped = false;
            sequencer.ScheduleWorkItems(new[]
            {
                WorkItem.CreateMainThreadWorkItem(() => throw new InvalidOperationException("work")),
                WorkItem.CreateMainThreadWorkItem(() => skipped = true),
                WorkItem.CreateMainThreadWorkItem(() => throw new TimeoutException("cleanup"), executeUnconditionally: true),
            }, observer);

            sequencer.RunAllWorkItems();

            Assert.False(skipped);
            Assert.Equal(new[] { "exception" }, observer.Events);
            var messages = observer.Exception.Flatten().InnerExceptions.Select(e => e.Message).OrderBy(m => m);
            Assert.Equal(new[] { "cleanup", "work" }, messages);
        }

        [Fact]
        public void ObserverThatFailsOnCompletionHearsItAsAnException()
        {
            var sequencer = new SynchronousWorkSequencer();
            var observer = new RecordingObserver { ThrowOnComplete = true };
            sequencer.ScheduleWorkItems(new[] { WorkItem.CreateMainThreadWorkItem(() => { }) }, observer);

            sequencer.RunAllWorkItems();

            Assert.Equal(new[] { "complete", "exception" }, observer.Events);
        }

        [Fact]
        public void PollTimerProducesWorkOnItsTicks()
        {
            var sequencer = new SynchronousWorkSequencer();
            var timer = new SynchronousPollTimer(sequencer);
            var pollObserver = new PollObserver();
            timer.Observer = pollObserver;

            timer.Tick();
            Assert.False(sequencer.HasWorkItems);

            timer.Start();
            timer.Tick();
            timer.Tick();
            sequencer.RunAllWorkItems();
            Assert.Equal(1, pollObserver.Polls);

            timer.Tick();
            sequencer.RunAllWorkItems();
            Assert.Equal(2, pollObserver.Polls);

            timer.Tick();
            timer.Stop();
            sequencer.RunAllWorkItems();
            Assert.Equal(2, pollObserver.Polls);
            Assert.Equal(1, pollObserver.Cancels);
        }

        private sealed class RecordingObserver : IWorkObserver
        {
            public List<string> Events { get; } = new List<string>();

            public AggregateException Exception { get; private set; }

            public bool ThrowOnComplete { get; set; }

            public void OnWorkComplete()
            {
                Events.Add("complete");
                if (ThrowOnComplete)
                {
                    throw new InvalidOperationException("observer");
                }
            }

            public void OnWorkCanceled() => Events.Add("canceled");

            public void OnWorkException(AggregateException exception)
            {
                Events.Add("exception");
                Exception = exception;
            }
        }

        private sealed class PollObserver : IPollTimerObserver
        {
            public int Polls { get; private set; }

            public int Cancels { get; private set; }

            public IReadOnlyList<WorkItem> OnCreatePollWorkItems(IPollTimer timer)
            {
                return new[] { WorkItem.CreateBackgroundWorkItem(() => Polls++) };
            }

            public void OnCancel(IPollTimer timer) => Cancels++;

            public void OnException(IPollTimer timer, AggregateException exception) => throw exception;
        }

        /// <summary>
        /// A main thread: a synchronization context that runs what is posted to it on one thread.
        /// </summary>
        private sealed class SingleThreadContext : SynchronizationContext, IDisposable
        {
            private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
            private readonly Thread _thread;

            public SingleThreadContext()
            {
                _thread = new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var (callback, state) in _queue.GetConsumingEnumerable())
                    {
                        callback(state);
                    }
                }) { IsBackground = true };
                _thread.Start();
            }

            public bool IsCurrent => Thread.CurrentThread == _thread;

            public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

            public T Invoke<T>(Func<T> func)
            {
                var result = new TaskCompletionSource<T>();
                Post(_ => result.SetResult(func()), null);
                return result.Task.Result;
            }

            public void Dispose() => _queue.CompleteAdding();
        }
    }
}
