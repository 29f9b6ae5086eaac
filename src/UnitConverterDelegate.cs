namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Converts a value from one unit to another.
    /// </summary>
    public delegate double UnitConverterDelegate(Units fromUnits, Units toUnits, double value);
}
