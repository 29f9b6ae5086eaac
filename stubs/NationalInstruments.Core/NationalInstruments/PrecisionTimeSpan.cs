// Stand-in for NationalInstruments.PrecisionTimeSpan of the maker's core assembly.
using System;

namespace NationalInstruments
{
    /// <summary>
    /// A span of time.
    /// </summary>
    public readonly struct PrecisionTimeSpan
    {
        private readonly double _seconds;

        private PrecisionTimeSpan(double seconds)
        {
            _seconds = seconds;
        }

        /// <summary>
        /// Creates the span of the given seconds.
        /// </summary>
        public static PrecisionTimeSpan FromSeconds(double seconds) => new PrecisionTimeSpan(seconds);

        /// <summary>
        /// Gets the span in seconds.
        /// </summary>
        public double TotalSeconds => _seconds;

        /// <summary>
        /// Gets the span the given number of times as long.
        /// </summary>
        public PrecisionTimeSpan Multiply(long factor) => new PrecisionTimeSpan(_seconds * factor);

        internal TimeSpan ToTimeSpan() => TimeSpan.FromSeconds(_seconds);
    }
}
