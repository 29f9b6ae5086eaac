using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.Restricted;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This is a general poll timer object.
    /// </summary>
    public abstract class PollTimer : IPollTimer, IWorkObserver
    {
        /// <summary>
        /// Base poll timer: at most one batch of poll work is scheduled at a time, marked by
        /// PollWorkToken, under PollWorkTokenLock.
        /// </summary>
        private readonly IWorkSequencer _workSequencer;

        /// <summary>
        /// This is an object used to make actions atomic.
        /// </summary>
        protected object PollWorkTokenLock { get; } = new object();

        /// <summary>
        /// This method sets up the poll timer.
        /// </summary>
        /// <param name="workSequencer">The work sequencer pipeline to schedule poll work.</param>
        /// <param name="runModeInformation">The run mode information for preferred resolution.</param>
        protected PollTimer(IWorkSequencer workSequencer, IRunModeInformation runModeInformation)
        {
            _workSequencer = workSequencer;
            RunModeInformation = runModeInformation;

            // The token is cleared under the lock so that the rule, that it is only touched while
            // locked, holds from construction on.
            lock (PollWorkTokenLock)
            {
                ResetPollControlObjects();
            }
        }

        /// <summary>
        /// Starts the poll timer.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Stops the poll timer.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// Sets the interval of the poll timer.
        /// </summary>
        /// <param name="interval"><see cref="double"/> interval period time in seconds.</param>
        public abstract void SetInterval(double interval);

        /// <summary>
        /// The <see cref="IPollTimerObserver"/> object that is to be notified of poll timer events.
        /// </summary>
        public IPollTimerObserver Observer { get; set; }

        /// <summary>
        /// The current RunModeInformation.
        /// </summary>
        public IRunModeInformation RunModeInformation { get; set; }

        /// <summary>
        /// Returns whether or not the timer has been started.
        /// </summary>
        protected bool Started { get; set; } = false;

        /// <summary>
        /// Work token used in the IWorkSequencer.
        /// </summary>
        protected IWorkSequenceToken PollWorkToken { get; set; }

        /// <summary>
        /// Creates a poll timer that will call the poll event asynchronously.
        /// </summary>
        /// <param name="workSequencer">The work sequencer pipeline to schedule poll work.</param>
        /// <param name="autoReset">Determines whether or not the poll timer is automatically restarted after the work is complete or an exception is encountered.</param>
        /// <returns>An <see cref="IPollTimer"/> object.</returns>
        public static IPollTimer CreateAsynchronousPollTimer(IWorkSequencer workSequencer, bool autoReset)
        {
            // This overload passes no run mode information, so it depends on AsynchronousPollTimer
            // to provide it; OnWorkComplete reads RunModeInformation.ShouldStop.
            return new AsynchronousPollTimer(workSequencer, autoReset);
        }

        /// <summary>
        /// Creates a poll timer that will call the poll event asynchronously.
        /// </summary>
        /// <param name="workSequencer">The work sequencer pipeline to schedule poll work.</param>
        /// <param name="runModeInformation">The RunModeInformation for preferred resolution.</param>
        /// <param name="autoReset">Determines whether or not the poll timer is automatically restarted after the work is complete or an exception is encountered.</param>
        /// <returns>An <see cref="IPollTimer"/> object.</returns>
        public static IPollTimer CreateAsynchronousPollTimer(IWorkSequencer workSequencer, IRunModeInformation runModeInformation, bool autoReset)
        {
            return new AsynchronousPollTimer(workSequencer, autoReset, runModeInformation);
        }

        /// <summary>
        /// This function is called when polling work is complete.
        /// </summary>
        public void OnWorkComplete()
        {
            // Exit early if we are heading to shutdown.
            if (RunModeInformation.ShouldStop)
            {
                return;
            }

            lock (PollWorkTokenLock)
            {
                // Clearing the token lets the next PollEvent schedule another batch.
                ResetPollControlObjects();
            }
        }

        /// <summary>
        /// This function is called when the polling work has been canceled.
        /// </summary>
        public void OnWorkCanceled()
        {
            // Nothing to be done here.
        }

        /// <summary>
        /// This function is called when polling work has throw an exception.
        /// </summary>
        public void OnWorkException(AggregateException exception)
        {
            // After an exception the token is cleared as well, so the next PollEvent can schedule again.
            lock (PollWorkTokenLock)
            {
                ResetPollControlObjects();
            }

            NotifyException(exception);
        }

        /// <summary>
        /// This method resets the polling controlling variables.
        /// </summary>
        protected void ResetPollControlObjects()
        {
            PollWorkToken = null;
        }

        /// <summary>
        /// This method handles the starting of a new timer.
        /// </summary>
        protected void PollEvent()
        {
            // Start, Stop and completion also change this state under the same lock, so the checks
            // and the schedule happen together.
            lock (PollWorkTokenLock)
            {
                // We may be already stopped. Once the lock releases the Start method could start us again which is totally fine.
                if (!Started)
                {
                    return;
                }

                // Check to see if we are already doing Wait on the old work items.
                if (PollWorkToken != null)
                {
                    return;
                }

                // The observer is called while the lock is held, so it must not call back into
                // anything that takes this lock from another thread.
                var polledWorkItems = NotifyCreatePollWorkItems();
                // Having no observer, or getting back no items, skips this tick without setting
                // the token, so the next tick asks again.
                if (polledWorkItems == null
                    || polledWorkItems.IsEmpty())
                {
                    return;
                }

                PollWorkToken = _workSequencer.ScheduleWorkItems(polledWorkItems, this);
            }
        }

        /// <summary>
        /// This method notifies the observer that the work sequencer pipeline has been cancelled.
        /// </summary>
        protected void NotifyCancel()
        {
            Observer?.OnCancel(this);
        }

        private IReadOnlyList<WorkItem> NotifyCreatePollWorkItems()
        {
            return Observer?.OnCreatePollWorkItems(this);
        }

        private void NotifyException(AggregateException exception)
        {
            Observer?.OnException(this, exception);
        }
    }
}
