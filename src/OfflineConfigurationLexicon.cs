namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A configuration lexicon that does not exchange data with an instrument
    /// </summary>
    public sealed class OfflineConfigurationLexicon : BaseConfigurationLexicon
    {
        /// <inheritdoc />
        public override string InstrumentCategory => string.Empty;
    }
}
