namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The state of the controls of a calibration or self-test process dialog.
    /// </summary>
    public enum ProcessDialogState
    {
        /// <summary>The process has not started.</summary>
        Initial,

        /// <summary>The process is running.</summary>
        InProgress,

        /// <summary>The process has finished.</summary>
        Finished
    }
}
