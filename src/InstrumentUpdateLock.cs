namespace NationalInstruments.InstrumentFramework
{
    using System;

    /// <summary>
    /// Defered initialization for an <see cref="IInstrument"/>.
    ///
    /// On creation, the instruments device list update is deferred until disposal.
    /// When disposed, the hardware is updated.
    /// 
    /// This functionality is meant to be used with the "using" keyword:
    /// 
    /// using (new InstrumentUpdateLock(instrument))
    /// {
    ///     instrument.DeviceNames = new [] { "FreqGen0", "AWG0" }
    /// }
    /// 
    /// You can safely nest instances since the hardware update is only executed by the last instance to be disposed.
    /// 
    /// If you want to defer only the device list update, you can use <see cref="IInstrument.Memento"/> methods instead.
    /// </summary>
    public sealed class InstrumentUpdateLock : IDisposable
    {
        private readonly IInstrument _instrument;

        /// <summary>
        /// Constructor.
        /// 
        /// Defers the instrument device list update.
        /// </summary>
        /// <param name="instrument">The instrument whose device list is sent to the RuntimeProvider.</param>
        public InstrumentUpdateLock(IInstrument instrument)
        {
            _instrument = instrument;
            // The constructor adds one deferral to the memento, so each lock must be disposed
            // exactly once to keep the reference count balanced.
            _instrument.Memento.DisableInstrumentUpdate();
        }

        /// <summary>
        /// Enables the instrument to update the hardware and updates the hardware
        /// depending of the hardware update reference counter.
        /// </summary>
        public void Dispose()
        {
            _instrument.Memento.EnableInstrumentUpdate();

            // Write to hardware if this is the last instrument being disposed
            if (_instrument.Memento.InstrumentUpdateReferenceCount == 0)
            {
                // An empty action with no update behavior, so the call only flushes pending
                // hardware state.
                var updateAction = new UpdateAction(() => { }, UpdateBehavior.None);
                // Only the outermost lock writes to hardware; for example with two nested locks,
                // the inner Dispose brings the count to 1 and skips this.
                _instrument.UpdateHardwareWithAction(updateAction);
            }
        }
    }
}
