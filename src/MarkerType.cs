namespace NationalInstruments.InstrumentFramework
{
    /// <summary>Marker type.</summary>
    public enum MarkerType
    {
        /// <summary>The marker display is off.</summary>
        Off,
        /// <summary>Single mode marker type.</summary>
        Normal,
        /// <summary>Delta mode marker type. The marker position readout displays the difference between the marker position relative to the reference position.</summary>
        Delta
    }
}
