namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// How the instrument applies a change of an attribute.
    /// </summary>
    [System.Flags]
    public enum UpdateBehavior
    {
        None = 0,
        UpdateImmediately = 1,
        UpdateThenResume = 2,
        ClearAndUpdateThenResume = 4,
        UpdateThenStop = 8,
        UpdateThenReinitialize = 16,
        ImmediateSpecialized = 32
    }
}
