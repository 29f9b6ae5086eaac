namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Adds no members of its own. All behavior comes from BaseConfigurationLexicon.
    /// </summary>
    internal sealed class ValueFormatterLexicon : BaseConfigurationLexicon
    {
    }
}
