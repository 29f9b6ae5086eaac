// Stand-in for NationalInstruments.Controls.Primitives.GeneralFormatter of the maker's controls assembly.
using System;
using System.Globalization;

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// Formats values with a .NET format string ("G5", "N3") or a composite one ("{0:00.000}"), and parses them back.
    /// </summary>
    public class GeneralFormatter
    {
        /// <summary>
        /// Creates a formatter for the format string.
        /// </summary>
        public GeneralFormatter(string formatString)
        {
            FormatString = formatString;
        }

        /// <summary>
        /// Gets the format string.
        /// </summary>
        public string FormatString { get; }

        /// <summary>
        /// Formats the value as text.
        /// </summary>
        public string Format<TData>(TData value, ValuePresenterArgs args)
        {
            CultureInfo culture = args?.Culture ?? CultureInfo.CurrentCulture;
            if (value == null)
            {
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(FormatString) && FormatString.Contains("{0"))
            {
                return string.Format(culture, FormatString, value);
            }

            return value is IFormattable formattable ? formattable.ToString(FormatString, culture) : value.ToString();
        }

        /// <summary>
        /// Parses the text into a value; throws <see cref="FormatException"/> when it can't.
        /// </summary>
        public TData Parse<TData>(string value, ValuePresenterArgs args)
        {
            if (!TryParse(value, args, out TData parsedValue))
            {
                throw new FormatException(value);
            }

            return parsedValue;
        }

        /// <summary>
        /// Parses the text into a value; returns false when it can't.
        /// </summary>
        public bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue)
        {
            return TryParseValue(value, args, out parsedValue);
        }

        /// <summary>
        /// Parses the text as a number, or converts it to <typeparamref name="TData"/>, in the culture of the arguments.
        /// </summary>
        internal static bool TryParseValue<TData>(string value, ValuePresenterArgs args, out TData parsedValue)
        {
            CultureInfo culture = args?.Culture ?? CultureInfo.CurrentCulture;
            parsedValue = default;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            Type type = Nullable.GetUnderlyingType(typeof(TData)) ?? typeof(TData);
            try
            {
                if (type == typeof(string))
                {
                    parsedValue = (TData)(object)value;
                    return true;
                }

                if (type.IsPrimitive || type == typeof(decimal))
                {
                    if (!double.TryParse(value.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, culture, out double number))
                    {
                        return false;
                    }

                    parsedValue = (TData)Convert.ChangeType(number, type, culture);
                    return true;
                }

                parsedValue = (TData)Convert.ChangeType(value, type, culture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return false;
            }
        }
    }
}
