namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// A plot as a graph draws it; the graph binds to the properties of its implementation.
    /// </summary>
    public interface IPlotViewModel
    {
    }
}
