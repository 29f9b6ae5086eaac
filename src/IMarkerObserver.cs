namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The inheritor of this interface can be an observer of marker events.
    /// </summary>
    public interface IMarkerObserver
    {
        /// <summary>
        /// Called when a Search algorithm doesn't find any peaks.
        /// </summary>
        void OnNoPeakFound();
    }
}
