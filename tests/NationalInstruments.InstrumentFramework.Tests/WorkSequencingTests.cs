/*
 * Tests drive WorkSequencer and PollTimer against SingleThreadContext, which acts as the main
 * thread. Each sequencer is created on that context's thread, and the first test expects
 * main-thread items to run there and background items to run elsewhere. Observers record their
 * callbacks and complete TaskCompletionSources that the tests await under TimeLimit. Each test
 * shuts the sequencer down at its end.
 */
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
        /// <summary>
        /// Bounds every wait, so a sequencer that hangs makes the test fail rather than block
        /// forever; PollObserver also uses it to cap its wait for a cancel.
        /// </summary>
        private static readonly TimeSpan TimeLimit = TimeSpan.FromSeconds(10);

        [Fact]
        public void WorkItemsRunInOrderOnTheirContexts()
        {
            using var mainContext = new SingleThreadContext();
            // Invoke runs the factory on the context's thread and blocks until it returns.
            var sequencer = mainContext.Invoke(() => WorkSequencer.CreateAsynchronousWorkSequencer());
            // A concurrent queue, because the items write to it from different threads.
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
            // Order must hold across the switches between threads: each item runs only after the
            // one before it has finished.
            Assert.Equal(new[] { ("first", false), ("second", true), ("third", false) }, runs.ToArray());
            sequencer.Shutdown();
        }

        [Fact]
        public async Task CancelledSequenceSkipsTheRestButRunsUnconditionalItems()
        {
            using var mainContext = new SingleThreadContext();
            var sequencer = mainContext.Invoke(() => WorkSequencer.CreateAsynchronousWorkSequencer());
            // A plain list is enough here, because all three items are main-thread items and so
            // run one at a time on the context's thread.
            var ran = new List<string>();
            var observer = new RecordingObserver();
            // The token exists only once ScheduleWorkItems returns, yet the first item needs it.
            // That item blocks on Result until SetResult below, so it can never cancel before the
            // token is known.
            var scheduled = new TaskCompletionSource<IWorkSequenceToken>();
            var token = sequencer.ScheduleWorkItems(new[]
            {
                WorkItem.CreateMainThreadWorkItem(() =>
                {
                    ran.Add("first");
                    // Cancelling from inside the first item skips the second item, while the third
                    // still runs because it executes unconditionally.
                    scheduled.Task.Result.CancelWork();
                }),
                WorkItem.CreateMainThreadWorkItem(() => ran.Add("skipped")),
                WorkItem.CreateMainThreadWorkItem(() => ran.Add("cleanup"), executeUnconditionally: true),
            }, observer);
            scheduled.SetResult(token);

            // WaitForCompletion blocks, so it runs on the thread pool, where WaitAsync can apply
            // the time limit.
            await Task.Run(token.WaitForCompletion).WaitAsync(TimeLimit);

            Assert.Equal(new[] { "first", "cleanup" }, ran);
            // Only the cancel is reported; a cancelled sequence is not also reported as complete.
            Assert.Equal(new[] { "canceled" }, observer.Events);
            sequencer.Shutdown();
        }

        [Fact]
        public async Task ExceptionsAreAggregatedAndReachTheObserver()
        {
            using var mainContext = new SingleThreadContext();
            var sequencer = mainContext.Invoke(() => WorkSequencer.CreateAsynchronousWorkSequencer());
            var observer = new RecordingObserver();
            // Set to true only if the second item runs; the test expects the first item's
            // exception to skip it.
            var skipped = false;
            sequencer.ScheduleWorkItems(new[]
            {
                WorkItem.CreateMainThreadWorkItem(() => throw new InvalidOperationException("work")),
                WorkItem.CreateMainThreadWorkItem(() => skipped = true),
                WorkItem.CreateMainThreadWorkItem(() => throw new TimeoutException("cleanup"), executeUnconditionally: true),
            }, observer);

            await observer.ExceptionHeard.Task.WaitAsync(TimeLimit);

            Assert.False(skipped);
            Assert.Equal(new[] { "exception" }, observer.Events);
            // Flatten opens up any nested aggregates, and sorting by message keeps the check
            // independent of order. Both the work failure and the unconditional item's failure are
            // expected.
            var messages = observer.Exception.Flatten().InnerExceptions.Select(e => e.Message).OrderBy(m => m);
            Assert.Equal(new[] { "cleanup", "work" }, messages);
            sequencer.Shutdown();
        }

        [Fact]
        public async Task ObserverThatFailsOnCompletionHearsItAsAnException()
        {
            using var mainContext = new SingleThreadContext();
            var sequencer = mainContext.Invoke(() => WorkSequencer.CreateAsynchronousWorkSequencer());
            // OnWorkComplete throws after recording "complete", and the test expects that throw to
            // come back through OnWorkException.
            var observer = new RecordingObserver { ThrowOnComplete = true };
            sequencer.ScheduleWorkItems(new[] { WorkItem.CreateMainThreadWorkItem(() => { }) }, observer);

            await observer.ExceptionHeard.Task.WaitAsync(TimeLimit);

            Assert.Equal(new[] { "complete", "exception" }, observer.Events);
            sequencer.Shutdown();
        }

        [Fact]
        public async Task PollTimerPollsOnItsTicksUntilStoppedAndCancelsThePollInFlight()
        {
            using var mainContext = new SingleThreadContext();
            var sequencer = mainContext.Invoke(() => WorkSequencer.CreateAsynchronousWorkSequencer());
            var timer = PollTimer.CreateAsynchronousPollTimer(sequencer, true);
            var pollObserver = new PollObserver();
            timer.Observer = pollObserver;
            timer.SetInterval(1);

            timer.Start();
            // Each poll batch has two background items. Polls one and two finish both of theirs;
            // poll three blocks until OnCancel, and the rest of its batch is skipped. That gives
            // three polls, two finished and one cancel.
            await pollObserver.ThirdPollRunning.Task.WaitAsync(TimeLimit);
            timer.Stop();

            Assert.Equal(3, pollObserver.Polls);
            Assert.Equal(2, pollObserver.PollsFinished);
            Assert.Equal(1, pollObserver.Cancels);
            sequencer.Shutdown();
        }

        [Fact]
        public async Task PollTimerPollsAgainAfterAPollFails()
        {
            using var mainContext = new SingleThreadContext();
            var sequencer = mainContext.Invoke(() => WorkSequencer.CreateAsynchronousWorkSequencer());
            var timer = PollTimer.CreateAsynchronousPollTimer(sequencer, true);
            var pollObserver = new FailingPollObserver();
            timer.Observer = pollObserver;
            timer.SetInterval(1);

            timer.Start();
            await pollObserver.SecondPollRan.Task.WaitAsync(TimeLimit);
            timer.Stop();

            // The first poll's failure is reported once, wrapped in an aggregate, and polling
            // still goes on to a second poll.
            Assert.Equal("first", Assert.Single(pollObserver.Exceptions).InnerException.Message);
            sequencer.Shutdown();
        }

        /// <summary>
        /// Records observer callbacks in the order they arrive. ExceptionHeard runs its
        /// continuations asynchronously, so the awaiting test does not resume inline on the thread
        /// that reports the exception.
        /// </summary>
        private sealed class RecordingObserver : IWorkObserver
        {
            public List<string> Events { get; } = new List<string>();

            public AggregateException Exception { get; private set; }

            public TaskCompletionSource ExceptionHeard { get; } = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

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
                ExceptionHeard.SetResult();
            }
        }

        private sealed class PollObserver : IPollTimerObserver
        {
            /// <summary>
            /// Lets the third poll stay blocked until OnCancel is called.
            /// </summary>
            private readonly ManualResetEventSlim _canceled = new ManualResetEventSlim();
            /// <summary>
            /// Both counters are changed with Interlocked, because the items run on background
            /// threads.
            /// </summary>
            private int _polls;
            private int _pollsFinished;

            public int Polls => _polls;

            public int PollsFinished => _pollsFinished;

            public int Cancels { get; private set; }

            public TaskCompletionSource ThirdPollRunning { get; } = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

            public IReadOnlyList<WorkItem> OnCreatePollWorkItems(IPollTimer timer)
            {
                return new[]
                {
                    WorkItem.CreateBackgroundWorkItem(() =>
                    {
                        // The third poll is still running when the timer is stopped, until it hears of the cancel;
                        // the rest of its batch is then skipped.
                        if (Interlocked.Increment(ref _polls) == 3)
                        {
                            ThirdPollRunning.SetResult();
                            _canceled.Wait(TimeLimit);
                        }
                    }),
                    WorkItem.CreateBackgroundWorkItem(() => Interlocked.Increment(ref _pollsFinished)),
                };
            }

            public void OnCancel(IPollTimer timer)
            {
                Cancels++;
                _canceled.Set();
            }

            /// <summary>
            /// No poll is expected to fail in this test, so any reported exception is thrown back
            /// to the caller.
            /// </summary>
            public void OnException(IPollTimer timer, AggregateException exception) => throw exception;
        }

        private sealed class FailingPollObserver : IPollTimerObserver
        {
            private int _polls;

            public ConcurrentQueue<AggregateException> Exceptions { get; } = new ConcurrentQueue<AggregateException>();

            public TaskCompletionSource SecondPollRan { get; } = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

            public IReadOnlyList<WorkItem> OnCreatePollWorkItems(IPollTimer timer)
            {
                return new[]
                {
                    WorkItem.CreateBackgroundWorkItem(() =>
                    {
                        // Only the first poll throws. Later polls may also reach the signal before
                        // the timer stops, so TrySetResult is used to avoid a second SetResult
                        // throwing.
                        if (Interlocked.Increment(ref _polls) == 1)
                        {
                            throw new InvalidOperationException("first");
                        }

                        SecondPollRan.TrySetResult();
                    }),
                };
            }

            /// <summary>
            /// Cancels play no part in this test.
            /// </summary>
            public void OnCancel(IPollTimer timer)
            {
            }

            public void OnException(IPollTimer timer, AggregateException exception) => Exceptions.Enqueue(exception);
        }

        /// <summary>
        /// A main thread: a synchronization context that runs what is posted to it on one thread.
        /// </summary>
        private sealed class SingleThreadContext : SynchronizationContext, IDisposable
        {
            /// <summary>
            /// Callback and state pairs, run by the one thread in the order they were posted.
            /// </summary>
            private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
            private readonly Thread _thread;

            public SingleThreadContext()
            {
                // The thread is a background thread, so it does not keep the process alive.
                _thread = new Thread(() =>
                {
                    // Code running on this thread sees this context as
                    // SynchronizationContext.Current.
                    SetSynchronizationContext(this);
                    // Blocks while the queue is empty. It ends once CompleteAdding has been called
                    // and the queue is drained, which lets the thread exit.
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
                // Blocks the caller on Result until func has run on the context's thread. Calling
                // it from that thread would deadlock, because the posted callback could never run.
                Post(_ => result.SetResult(func()), null);
                return result.Task.Result;
            }

            /// <summary>
            /// Stops new posts. Callbacks already queued still run before the thread exits, and
            /// Dispose does not wait for them.
            /// </summary>
            public void Dispose() => _queue.CompleteAdding();
        }
    }
}
