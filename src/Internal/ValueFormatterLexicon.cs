namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Adds no keys of its own: formatters belong to no instrument category. All other behavior comes from
    /// BaseConfigurationLexicon.
    /// </summary>
    internal sealed class ValueFormatterLexicon : BaseConfigurationLexicon
    {
        public override string InstrumentCategory => string.Empty;
    }
}
