namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the hardware expansion restrictions.
    /// </summary>
    public enum ExpansionSupportType
    {
        /// <summary>
        /// Instrument/channel not expandable.
        /// </summary>
        None,
        
        /// <summary>
        /// Insturment/channel expandable by only specific hardware types.
        /// </summary>
        Homogeneous,
        
        /// <summary>
        /// Instrument/channel expandable by any hardware without restrictions.
        /// </summary>
        Heterogeneous
    }
}
