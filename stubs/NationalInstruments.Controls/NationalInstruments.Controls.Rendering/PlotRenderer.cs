// Stand-in for NationalInstruments.Controls.Rendering.PlotRenderer of the maker's controls assembly.
namespace NationalInstruments.Controls.Rendering
{
    /// <summary>
    /// Draws a plot's data on a graph, as lines, points or bars.
    /// </summary>
    public abstract class PlotRenderer
    {
    }
}
