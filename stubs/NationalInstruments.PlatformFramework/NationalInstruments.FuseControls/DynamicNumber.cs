// Stand-in for NationalInstruments.FuseControls.DynamicNumber of the maker's controls: a number of any numeric type.
namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// A number that a numeric control holds whatever its numeric type.
    /// </summary>
    public readonly struct DynamicNumber
    {
        /// <summary>
        /// Creates the number; no value gives zero.
        /// </summary>
        public DynamicNumber(double? value)
        {
            Value = value ?? 0.0;
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        public double Value { get; }
    }
}
