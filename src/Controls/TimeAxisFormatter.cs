using System;
using System.Windows;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;

namespace NationalInstruments.InstrumentFramework.Controls
{
    /// <summary>
    /// Formats the seconds of a time axis as a time of day, or as the time since <see cref="StartTime"/>.
    /// </summary>
    public class TimeAxisFormatter : GeneralValueFormatter
    {
        /// <summary>
        /// Gets or sets whether times are absolute or relative to <see cref="StartTime"/>.
        /// </summary>
        public TimeFormat AxisFormat { get; set; }

        /// <summary>
        /// Gets or sets the time that relative times count from.
        /// </summary>
        public PrecisionDateTime StartTime { get; set; }

        /// <inheritdoc />
        protected override string FormatCore<TData>(TData value, ValuePresenterArgs args)
        {
            var time = new PrecisionDateTime(Convert.ToDouble(value, args.Culture)).ToDateTime();
            if (AxisFormat == TimeFormat.Absolute)
            {
                return time.ToString(Format, args.Culture);
            }

            TimeSpan elapsed = time - StartTime.ToDateTime();
            string sign = elapsed < TimeSpan.Zero ? "-" : string.Empty;
            return sign + new DateTime(elapsed.Duration().Ticks).ToString(Format, args.Culture);
        }

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            return new TimeAxisFormatter();
        }
    }
}
