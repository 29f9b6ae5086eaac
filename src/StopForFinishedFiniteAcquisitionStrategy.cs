using NationalInstruments.InstrumentFramework.Timing;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the relevant information to stop an instrument if the driver operations IsAcquisitionFinished
    /// and the timing mode is finite.
    /// </summary>
    public sealed class StopForFinishedFiniteAcquisitionStrategy : IRunModeInformationStrategy
    {
        private readonly Timing.IDriverOperations _driverOperations;
        private readonly TimingConfiguration _timing;

        /// <summary>
        /// Initializes a new instance of the <see cref="StopForFinishedFiniteAcquisitionStrategy"/> class.
        /// </summary>
        /// <param name="timing">The timing configuration from the instrument.</param>
        /// <param name="driverOperations">The driver operations from the instrument.</param>
        public StopForFinishedFiniteAcquisitionStrategy(TimingConfiguration timing, Timing.IDriverOperations driverOperations)
        {
            _driverOperations = driverOperations;
            _timing = timing;
        }

        /// <summary>
        /// Gets a value indicating whether the instrument should stop.
        /// </summary>
        /// <value><c>true</c> if the instrument should stop; otherwise, <c>false</c>.</value>
        bool IRunModeInformationStrategy.ShouldStop
        {
            // Both conditions must hold: the timing must be Finite, and the driver must report the
            // acquisition finished. Continuous acquisition never stops here.
            get { return _timing.SampleTimingMode.CurrentValue == TimingMode.Finite && _driverOperations.IsAcquisitionFinished; }
        }
    }
}
