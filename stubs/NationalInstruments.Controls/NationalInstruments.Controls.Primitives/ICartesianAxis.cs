// Stand-in for NationalInstruments.Controls.Primitives.ICartesianAxis of the maker's controls assembly.
namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// A horizontal or vertical scale of a graph that plots are drawn against.
    /// </summary>
    public interface ICartesianAxis
    {
    }
}
