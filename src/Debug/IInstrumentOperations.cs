namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// The instrument operations of an instrument that supports monitor mode: the state machine changes the monitor mode through them.
    /// </summary>
    /// <typeparam name="TMementoType">The memento type of the instrument.</typeparam>
    public interface IInstrumentOperations<TMementoType>
        where TMementoType : class, IInstrumentMemento
    {
        /// <summary>
        /// Gets or sets whether the instrument stops because its monitor mode changes.
        /// </summary>
        bool StoppingFromMonitorModeChange { get; set; }

        /// <summary>
        /// Changes the configuration of the instrument to the requested monitor mode.
        /// </summary>
        /// <param name="instrumentMemento">The instrument's memento.</param>
        /// <param name="updateInformation">The change information.</param>
        void ChangeMonitorMode(TMementoType instrumentMemento, IUpdateInformation updateInformation);

        /// <summary>
        /// Gets or sets the observer told when a monitor-mode change is detected outside the monitor-mode workers.
        /// </summary>
        IMonitorModeChangeObserver MonitorModeChangeObserver { get; set; }

        /// <summary>
        /// Gets or sets the observer told when the connection status of the driver session changes.
        /// </summary>
        IConnectionStatusChangeObserver ConnectionStatusChangeObserver { get; set; }

        /// <summary>
        /// Gets or sets the instrument's information about sessions that another program opened.
        /// </summary>
        IInstrumentDebugInformation InstrumentDebugInformation { get; set; }
    }
}
