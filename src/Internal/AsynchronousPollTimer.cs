using System;
using System.Timers;
using NationalInstruments.Core;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class AsynchronousPollTimer : PollTimer
    {
        /// <summary>
        /// A System.Timers timer raises Elapsed on a thread-pool thread, not the UI thread.
        /// </summary>
        private readonly Timer _pollTimer;

        internal AsynchronousPollTimer(IWorkSequencer workSequencer, bool autoReset) : this(workSequencer, autoReset, new RunModeInformation())
        {
        }

        internal AsynchronousPollTimer(IWorkSequencer workSequencer, bool autoReset, IRunModeInformation runModeInformation) : base(workSequencer, runModeInformation)
        {
            _pollTimer = new Timer
                             {
                                 AutoReset = autoReset
                             };
        }

        /// <summary>
        /// Starts the poll timer.
        /// </summary>
        public override void Start()
        {
            // Lock access to the poll task.
            lock (PollWorkTokenLock)
            {
                // Indicate poll timer is started.
                Started = true;

                // Register the callback event.
                _pollTimer.Elapsed += OnPollTimerElapsed;

                // Start the poll timer.
                _pollTimer.Start();
            }
        }

        /// <summary>
        /// Stops the poll timer.
        /// </summary>
        public override void Stop()
        {
            // Captured inside the lock and waited on outside it, so the poll callback can take
            // PollWorkTokenLock without a deadlock.
            IWorkSequenceToken pollTask = null;
            bool wasPollInProgress = false;

            // Lock access to the poll task.
            lock (PollWorkTokenLock)
            {
                Started = false;

                // Stop the poll timer.
                _pollTimer.Stop();

                // Once the poll timer has been stopped, we know no new polls can start and prior polls (should) eventually finish.
                // However, if a Poll is in progress right now, we need to wait for the poll to complete before we can dispose 
                // any of the components used by the poll callback (the _pollWorker and others).
                if (PollWorkToken != null)
                {
                    // Remember the poll task
                    pollTask = PollWorkToken;
                    wasPollInProgress = true;

                    // Reset the poll timer objects.
                    ResetPollControlObjects();

                    // We need to ensure the poll task is not still scheduled or running, once we exit this lock,
                    // so we cancel it (it will be canceled if it hasn't started yet).
                    pollTask.CancelWork();
                }
                
                // Unsubscribed under the lock so a later Start does not subscribe the handler
                // twice.
                _pollTimer.Elapsed -= OnPollTimerElapsed;
            }

            // Cancel notification goes out after the lock is released, so handlers do not run
            // while it is held.
            if (wasPollInProgress)                                                                                     
            {
                NotifyCancel();
            }
            
            if (pollTask != null)
            {
                // This would be an anti-pattern to do any kind of asynchronous waits in an app that typically has
                // a graphical user interface.  The GUI thread likely would want to do this on an operational API close.
                // But the poll work might include waiting on another work sequencer (e.g. one instance of a driver
                // might have events that trigger poll callbacks for another driver instance). This could lead to
                // lock-up conditions where neither instance can make any progress and close the API, unless we wait
                // for the in-progress poll work to complete before totally closing the API and disposing driver resources.
                // For this reason, we now need to wait for it whether or not it was in-progress right now -
                // it might be during the close.
                if (FeatureToggles.IFConvertersFeatureToggles.IsDisablePollTimerShutdownSynchronousWaitEnabled)
                {
                    // With this toggle on, Stop returns while the cancelled poll may still be
                    // running.
                    return; // Do not wait for the poll task to finish
                }

                // This blocks until the scheduled work is canceled, or completes
                try
                {
                    // Blocks the caller until the poll finishes or is cancelled; a fault is logged
                    // and not rethrown.
                    pollTask.WaitForCompletion();
                }
                catch (AggregateException ex)
                {
                    InstrumentFrameworkEventSource.Log.ExceptionOccurred(ex, nameof(Stop));
                }
            }
        }

        public override void SetInterval(double interval)
        {
            _pollTimer.Interval = interval;
        }

        private void OnPollTimerElapsed(object sender, ElapsedEventArgs e)
        {
            PollEvent();
        }
    }
}
