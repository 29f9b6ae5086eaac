namespace NationalInstruments.InstrumentFramework.Specifications
{
    /// <summary>
    /// Is updated periodically on the UI thread while registered with <see cref="DispatcherPeriodicUpdateManager"/>.
    /// </summary>
    public interface IPeriodicUpdateListener
    {
        /// <summary>
        /// Updates the listener.
        /// </summary>
        /// <param name="condition">Why the update happens.</param>
        void Update(PeriodicUpdateCondition condition);
    }
}
