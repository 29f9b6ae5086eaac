namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// What kind of name an <see cref="INameValidator"/> checks.
    /// </summary>
    public enum NameValidationType
    {
        Device,
        Channel
    }
}
