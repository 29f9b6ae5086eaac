// Stand-in for NationalInstruments.Controls.Primitives.ValueFormatter of the maker's controls assembly: a Freezable,
// since the framework's formatters override CreateInstanceCore.
using System;
using System.Globalization;
using System.Windows;

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// Base of the value formatters: formats through <see cref="FormatCore{TData}"/>, parses with the culture.
    /// </summary>
    public abstract class ValueFormatter : Freezable, IValueFormatter
    {
        /// <summary>
        /// Formats the value as text.
        /// </summary>
        public string Format<TData>(TData value, ValuePresenterArgs args)
        {
            return FormatCore(value, args ?? new ValuePresenterArgs(null, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Parses the text into a value of <typeparamref name="TData"/>; throws <see cref="FormatException"/> when it can't.
        /// </summary>
        public virtual TData Parse<TData>(string value, ValuePresenterArgs args)
        {
            if (!TryParse(value, args, out TData parsedValue))
            {
                throw new FormatException(value);
            }

            return parsedValue;
        }

        /// <summary>
        /// Parses the text into a value of <typeparamref name="TData"/>; returns false when it can't.
        /// </summary>
        public virtual bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue)
        {
            return GeneralFormatter.TryParseValue(value, args, out parsedValue);
        }

        /// <summary>
        /// Formats the value as text.
        /// </summary>
        protected abstract string FormatCore<TData>(TData value, ValuePresenterArgs args);
    }
}
