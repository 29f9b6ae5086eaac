using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// Creates frozen freezables, which can be shared across threads.
    /// </summary>
    public static class FreezableUtility
    {
        /// <summary>
        /// Creates a frozen brush of the color, given as a color string such as "#FF0000FF" or "Red".
        /// </summary>
        /// <param name="color">The color string.</param>
        public static SolidColorBrush CreateFrozenSolidColorBrush(this string color)
        {
            var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Freezes the freezable if it can be frozen.
        /// </summary>
        /// <param name="freezable">The freezable.</param>
        public static void TryFreeze(this Freezable freezable)
        {
            if (freezable.CanFreeze)
            {
                freezable.Freeze();
            }
        }
    }
}
