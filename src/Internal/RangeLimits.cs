using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Defines the limits used by validators for clipping and error checked in ranges.
    /// </summary>
    internal sealed class RangeLimits<TNumericType> where TNumericType : struct, IComparable<TNumericType>
    {
        /// <summary>
        /// Constructor that takes a minimum, maximum and units.
        /// </summary>
        /// <param name="minimum">The <see cref="Minimum"/> setting.</param>
        /// <param name="maximum">The <see cref="Maximum"/> setting.</param>
        /// <param name="units">The <see cref="Units"/> setting.</param>
        public RangeLimits(TNumericType minimum, TNumericType maximum, IUnits units)
        {
            // No ordering check is made, so minimum may exceed maximum. Both bounds are inclusive.
            Minimum = minimum;
            Maximum = maximum;
            Units = units;
        }

        /// <summary>
        /// The minimum limit for this range limits, inclusive.
        /// </summary>
        public TNumericType Minimum { get; private set; }

        /// <summary>
        /// The maximum upper limit for this range, inclusive.
        /// </summary>
        public TNumericType Maximum { get; private set; }

        /// <summary>
        /// Units of values held between <see cref="Minimum"/> and <see cref="Maximum"/>
        /// </summary>
        public IUnits Units { get; private set; }
    }
}
