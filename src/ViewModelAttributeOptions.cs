namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Display options of a view-model attribute.
    /// </summary>
    [System.Flags]
    public enum ViewModelAttributeOptions
    {
        None = 0,
        UseCurrentValueAsTooltip = 1,
        TextTrimmingCenterEllipsis = 2
    }
}
