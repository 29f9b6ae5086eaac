using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// The shared resources of the instrument panels, looked up by key.
    /// </summary>
    public static class InstrumentPanelsResources
    {
        /// <summary>
        /// The resource dictionary.
        /// </summary>
        public static ResourceDictionary Instance { get; } = new ResourceDictionary
        {
            // A small square with a wave through it, filled with the channel's plot color.
            ["ChannelPlotIconPathData"] = Geometry.Parse("M0,0 L12,0 12,12 0,12 Z M1,7 C3,2 5,2 6,6 C7,10 9,10 11,5"),
        };
    }
}
