namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Where a work item should run.
    /// </summary>
    public enum WorkContext
    {
        Main,
        Background
    }
}
