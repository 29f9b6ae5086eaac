// Stand-in for the platform's PlotColors (NationalInstruments.PlatformFramework.Resources): the palette new plots take their colors from.
using System.Collections.Generic;
using System.Windows.Media;

namespace NationalInstruments.PlatformFramework.Resources
{
    /// <summary>
    /// The default plot colors, in the order plots take them.
    /// </summary>
    public static class PlotColors
    {
        /// <summary>
        /// The default plot colors.
        /// </summary>
        public static IReadOnlyList<Color> PlotColorList { get; } = new[]
        {
            Color.FromRgb(0xF2, 0xC1, 0x2E),
            Color.FromRgb(0x2E, 0xA8, 0xF2),
            Color.FromRgb(0xE8, 0x4C, 0x8B),
            Color.FromRgb(0x5B, 0xC2, 0x36),
            Color.FromRgb(0xF2, 0x7A, 0x2E),
            Color.FromRgb(0x9B, 0x6B, 0xE8),
            Color.FromRgb(0x36, 0xC2, 0xB4),
            Color.FromRgb(0xC8, 0xC8, 0xC8),
        };

        /// <summary>
        /// Gets the color string of the plot with the index; the palette repeats past its end.
        /// </summary>
        public static string GetPlotColorStringForIndex(int index)
        {
            int count = PlotColorList.Count;
            return new ColorConverter().ConvertToString(PlotColorList[((index % count) + count) % count]);
        }
    }
}
