namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Hears whether the user may interact with an instrument.
    /// </summary>
    public interface IInstrumentInteractionObserver
    {
        /// <summary>
        /// Called when interaction with the instrument is enabled or disabled.
        /// </summary>
        void OnInteractionChanged(IInstrument instrument, bool isNewInteractionEnabled);
    }
}
