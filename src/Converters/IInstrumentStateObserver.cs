namespace NationalInstruments.InstrumentFramework.Converters
{
    /// <summary>
    /// Hears about the steps of an instrument's state machine.
    /// </summary>
    public interface IInstrumentStateObserver
    {
        /// <summary>Called when a transition to the state starts.</summary>
        void OnStateTransitionStarted(IInstrument instrument, InstrumentState state);

        /// <summary>Called when a transition to the state is complete.</summary>
        void OnStateTransitionComplete(IInstrument instrument, InstrumentState state);

        /// <summary>Called when the instrument is initialized.</summary>
        void OnInitialize(IInstrument instrument);

        /// <summary>Called when the instrument is closed.</summary>
        void OnClose(IInstrument instrument);

        /// <summary>Called when the instrument starts.</summary>
        void OnStart(IInstrument instrument);

        /// <summary>Called when the instrument stops.</summary>
        void OnStop(IInstrument instrument, bool goalStateIsStarted, bool previousStateIsStarted);

        /// <summary>Called when the configuration is queried from the driver.</summary>
        void OnQueryConfiguration(IInstrument instrument);

        /// <summary>Called when the configuration is applied to the driver.</summary>
        void OnUpdateConfiguration(IInstrument instrument);

        /// <summary>Called when the monitor mode changes.</summary>
        void OnChangeMonitorMode(IInstrument instrument, MonitorMode newMonitorMode);

        /// <summary>Called when the instrument goes into error.</summary>
        void OnError(IInstrument instrument);

        /// <summary>Called when the instrument shuts down.</summary>
        void OnShutdown(IInstrument instrument);
    }
}
