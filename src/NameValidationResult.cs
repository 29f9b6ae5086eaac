namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The outcome of an <see cref="INameValidator"/> check.
    /// </summary>
    public enum NameValidationResult
    {
        Success,
        Invalid
    }
}
