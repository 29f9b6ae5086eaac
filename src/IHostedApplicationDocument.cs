namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the host application.
    /// </summary>
    public interface IHostedApplicationDocument
    {
        /// <summary>
        /// Stops all outputs managed by the host pplication.
        /// </summary>
        void StopAllOutputs();

        /// <summary>
        /// Gets the run state of the host application.
        /// </summary>
        bool IsRunning { get; }
    }
}
