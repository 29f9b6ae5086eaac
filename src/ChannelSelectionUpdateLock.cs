using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A class that implements IDisposable and can be
    /// used in using blocks to temporarily disable channel
    /// selection updating that happens in response to attribute
    /// changes.
    /// </summary>
    /// <remarks>
    /// Use with caution, and *never* while waiting on UI events
    /// like a button pressed.
    /// </remarks>
    public sealed class ChannelSelectionUpdateLock : IDisposable
    {
        /// <summary>
        /// Disposing clears the flag outright rather than restoring its earlier value, so nested
        /// locks end at the first Dispose.
        /// </summary>
        private readonly IInstrumentViewModel instrumentViewModel;
        /// <summary>
        /// Initializes a new instance ChannelSelectionUpdateLock.
        /// </summary>
        /// <param name="instrumentViewModel">The instrument view model.</param>
        public ChannelSelectionUpdateLock(IInstrumentViewModel instrumentViewModel)
        {
            this.instrumentViewModel = instrumentViewModel;
            this.instrumentViewModel.DisableChannelSelectionUpdate = true;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            instrumentViewModel.DisableChannelSelectionUpdate = false;
        }
    }
}
