namespace NationalInstruments.InstrumentFramework.Specifications
{
    /// <summary>
    /// Why a periodic update happens.
    /// </summary>
    public enum PeriodicUpdateCondition
    {
        /// <summary>The update interval has elapsed.</summary>
        IntervalElapsed
    }
}
