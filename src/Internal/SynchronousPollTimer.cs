namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Synchronous poll timer
    /// </summary>
    public sealed class SynchronousPollTimer : PollTimer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PollTimer"/> class.
        /// </summary>
        /// <param name="workSequencer">The work sequencer to poll work to.</param>
        public SynchronousPollTimer(IWorkSequencer workSequencer)
            : this(workSequencer, new RunModeInformation())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PollTimer"/> class.
        /// </summary>
        /// <param name="workSequencer">The work sequencer to poll work to.</param>
        /// <param name="runModeInformation">The run mode of the execution context in which the API is running.</param>
        public SynchronousPollTimer(IWorkSequencer workSequencer, IRunModeInformation runModeInformation)
            : base(workSequencer, runModeInformation)
        {
        }

        /// <summary>
        /// Starts polling for work.
        /// </summary>
        public override void Start()
        {
            // This only sets the flag. Polling happens only when Tick is called.
            Started = true;
        }

        /// <summary>
        /// Stops polling for work
        /// </summary>
        public override void Stop()
        {
            Started = false;

            // Cancel and reset run only when a poll is in flight, so stopping an idle timer just
            // clears Started.
            if (PollWorkToken != null)
            {
                PollWorkToken.CancelWork();

                ResetPollControlObjects();

                NotifyCancel();
            }
        }

        /// <summary>
        /// Sets the interval of the poll timer
        /// </summary>
        /// <param name="interval">The interval in ms</param>
        public override void SetInterval(double interval)
        {
        }

        /// <summary>
        /// The core of polling, Timeout raise PollTask or Stop the worksequencer.
        /// </summary>
        public void Tick()
        {
            // Each call runs one poll on the caller's thread. The interval passed to SetInterval
            // is ignored.
            PollEvent();
        }
    }
}
