// Stand-in for NationalInstruments.DataManagement.PlotType of the maker's data management assembly: a plain stand-in.
namespace NationalInstruments.DataManagement
{
    /// <summary>
    /// The kind of a graph's plot.
    /// </summary>
    public class PlotType
    {
    }
}
