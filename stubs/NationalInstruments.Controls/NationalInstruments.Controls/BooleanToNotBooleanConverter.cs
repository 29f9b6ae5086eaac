// Stand-in for NationalInstruments.Controls.BooleanToNotBooleanConverter of the maker's controls assembly.
using System;
using System.Globalization;
using System.Windows.Data;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// Converts a Boolean to its negation, both ways.
    /// </summary>
    public class BooleanToNotBooleanConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
