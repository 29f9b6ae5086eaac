namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Raises the property-changed notification of the named property.
    /// </summary>
    /// <param name="propertyName">The name of the property that changed.</param>
    public delegate void NotifyPropertyChangedDelegate(string propertyName);
}
