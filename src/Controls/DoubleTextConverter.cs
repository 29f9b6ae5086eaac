using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// Shows a number as text, and turns the text a user enters back into a double.
    /// </summary>
    public sealed class DoubleTextConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToString(value, culture);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text that is not a number leaves the value as it was.
            return double.TryParse(value as string, NumberStyles.Float | NumberStyles.AllowThousands, culture, out var number)
                ? number
                : DependencyProperty.UnsetValue;
        }
    }
}
