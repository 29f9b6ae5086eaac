namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Where time zero lies on a time-domain graph.
    /// </summary>
    public enum TimeOrigin
    {
        Unknown,
        Left,
        Center
    }
}
