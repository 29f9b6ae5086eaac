namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The number of divisions a graph's grid has along each axis.
    /// </summary>
    public interface IDivisionInformation
    {
    }
}
