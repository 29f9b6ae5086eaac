namespace NationalInstruments.InstrumentFramework.Markers.Internal
{
    /// <summary>
    /// Receives notifications from the marker collection
    /// for various events like peak search operations.
    /// </summary>
    internal interface IMarkerObserver
    {
        /// <summary>
        /// Called when the marker collection has started a peak
        /// search operation but found no peaks.
        /// </summary>
        void OnNoPeakFound();
    }
}
