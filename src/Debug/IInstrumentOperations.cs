namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// The instrument operations that can change the instrument's monitor mode.
    /// </summary>
    /// <typeparam name="TMementoType">The instrument's memento type.</typeparam>
    public interface IInstrumentOperations<TMementoType>
        where TMementoType : class, IInstrumentMemento
    {
        /// <summary>
        /// Gets or sets whether the coming stop is part of a monitor mode change.
        /// </summary>
        bool StoppingFromMonitorModeChange { get; set; }

        /// <summary>
        /// Changes the instrument's configuration to the requested monitor mode.
        /// </summary>
        void ChangeMonitorMode(TMementoType instrumentMemento, IUpdateInformation updateInformation);
    }
}
