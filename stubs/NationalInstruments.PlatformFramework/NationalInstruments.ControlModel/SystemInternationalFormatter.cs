// Stand-in for NationalInstruments.ControlModel.SystemInternationalFormatter of the maker's control model assembly.
using System;
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.ControlModel
{
    /// <summary>
    /// Formats a number scaled to a power of three with its SI prefix, as 1500 with "0.000" gives "1.500k".
    /// </summary>
    public class SystemInternationalFormatter : GeneralValueFormatter
    {
        private static readonly string[] _prefixes = { "y", "z", "a", "f", "p", "n", "\u00B5", "m", string.Empty, "k", "M", "G", "T", "P", "E", "Z", "Y" };

        /// <inheritdoc />
        protected override string FormatCore<TData>(TData value, ValuePresenterArgs args)
        {
            double number = Convert.ToDouble(value, args.Culture);
            if (number == 0 || double.IsNaN(number) || double.IsInfinity(number))
            {
                return number.ToString(Format, args.Culture);
            }

            int exponent = (int)Math.Floor(Math.Log10(Math.Abs(number)) / 3) * 3;
            exponent = Math.Max(-24, Math.Min(24, exponent));
            return (number / Math.Pow(10, exponent)).ToString(Format, args.Culture) + _prefixes[(exponent / 3) + 8];
        }

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return new SystemInternationalFormatter();
        }
    }
}
