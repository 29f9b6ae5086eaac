/*
 * Turns a PrecisionDateTime into display text in a selectable date and time order. It carries that
 * choice through configuration exchange and deep copies.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using System;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class TimestampValueFormatter : ITimestampValueFormatter, IConfigurationExchange
    {
        /// <summary>
        /// 24-hour clock with milliseconds, for example 14:05:09.250.
        /// </summary>
        private const string TimeFormat = "HH:mm:ss.fff";
        private TimestampFormat _timestampFormat;

        public TimestampValueFormatter(TimestampFormat timestampFormat)
        {
            _timestampFormat = timestampFormat;
        }

        /// <inheritdoc/>
        public TimestampFormat TimestampFormat { get => _timestampFormat; set => _timestampFormat = value; }

        /// <inheritdoc/>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            var baseLexicon = (BaseConfigurationLexicon)lexicon;
            // Passing the field by ref lets an import overwrite the stored format. The lexicon
            // must be a BaseConfigurationLexicon or the cast throws.
            lexicon.ExchangeConfiguration(container, baseLexicon.TimestampFormat, ref _timestampFormat, export);
        }

        /// <inheritdoc/>
        public string BuildFormatString(PrecisionDateTime value, ValuePresenterArgs args)
        {
            var dateString = value.ToShortDateString();
            var timeString = value.ToString(TimeFormat);

            string formattedDateTime;
            // Both parts are always built. DateTime, for example, yields the short date, a space,
            // then 14:05:09.250, while TimeDate reverses that order.
            switch (TimestampFormat)
            {
                case TimestampFormat.DateTime:
                    formattedDateTime = dateString + " " + timeString;
                    break;
                case TimestampFormat.TimeDate:
                    formattedDateTime = timeString + " " + dateString;
                    break;
                case TimestampFormat.DateOnly:
                    formattedDateTime = dateString;
                    break;
                case TimestampFormat.TimeOnly:
                    formattedDateTime = timeString;
                    break;
                default:
                    // An unrecognized format value produces empty text rather than an error.
                    formattedDateTime = string.Empty;
                    break;
            }
            return formattedDateTime;
        }

        /// <inheritdoc/>
        public void DeepCopy(ITimestampValueFormatter other)
        {
            // Copies only the format; other must be a TimestampValueFormatter or the cast throws.
            var otherFormatter = (TimestampValueFormatter)other;
            _timestampFormat = otherFormatter._timestampFormat;
        }
    }
}
