// Stand-in for NationalInstruments.PrecisionDateTime of the maker's core assembly.
using System;

namespace NationalInstruments
{
    /// <summary>
    /// A point in time.
    /// </summary>
    public readonly struct PrecisionDateTime
    {
        private readonly DateTime _value;

        /// <summary>
        /// Creates the time the given seconds after the start of the calendar (0001-01-01 UTC).
        /// </summary>
        public PrecisionDateTime(double seconds)
            : this(new DateTime(0, DateTimeKind.Utc).AddSeconds(seconds))
        {
        }

        private PrecisionDateTime(DateTime value)
        {
            _value = value;
        }

        /// <summary>
        /// Gets the current local time.
        /// </summary>
        public static PrecisionDateTime Now => new PrecisionDateTime(DateTime.Now);

        /// <summary>
        /// Creates the time from a <see cref="DateTime"/>.
        /// </summary>
        public static PrecisionDateTime FromDateTime(DateTime dateTime) => new PrecisionDateTime(dateTime);

        /// <summary>
        /// Gets the time a span later.
        /// </summary>
        public static PrecisionDateTime operator +(PrecisionDateTime time, PrecisionTimeSpan span) => new PrecisionDateTime(time._value + span.ToTimeSpan());

        /// <summary>
        /// Gets whether two times are the same.
        /// </summary>
        public static bool operator ==(PrecisionDateTime left, PrecisionDateTime right) => left._value == right._value;

        /// <summary>
        /// Gets whether two times differ.
        /// </summary>
        public static bool operator !=(PrecisionDateTime left, PrecisionDateTime right) => !(left == right);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is PrecisionDateTime other && other == this;

        /// <inheritdoc />
        public override int GetHashCode() => _value.GetHashCode();

        /// <summary>
        /// Gets the time as a <see cref="DateTime"/>.
        /// </summary>
        public DateTime ToDateTime() => _value;

        /// <summary>
        /// Formats the date in the short date form of the current culture.
        /// </summary>
        public string ToShortDateString() => _value.ToShortDateString();

        /// <summary>
        /// Formats the time with a date and time format string.
        /// </summary>
        public string ToString(string format) => _value.ToString(format);

        /// <inheritdoc />
        public override string ToString() => _value.ToString();
    }
}
