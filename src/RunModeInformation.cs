namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Tells a poll timer whether the instrument's run should stop, as its run mode strategy decides.
    /// </summary>
    public sealed class RunModeInformation : IRunModeInformation
    {
        private readonly IRunModeInformationStrategy _strategy;

        /// <summary>
        /// Creates run mode information that never stops.
        /// </summary>
        public RunModeInformation()
            : this(new NeverStopStrategy())
        {
        }

        /// <summary>
        /// Creates run mode information that asks the given strategy.
        /// </summary>
        public RunModeInformation(IRunModeInformationStrategy strategy)
        {
            _strategy = strategy;
        }

        /// <summary>
        /// Gets whether the run should stop.
        /// </summary>
        public bool ShouldStop => _strategy.ShouldStop;
    }
}
