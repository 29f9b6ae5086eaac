namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Converts values from one unit to another.
    /// </summary>
    internal interface IUnitConverter
    {
    }
}
