// Stand-in for NationalInstruments.ComplexDouble and NationalInstruments.ComplexSingle of the maker's common assembly.
using System;
using System.Globalization;

namespace NationalInstruments
{
    /// <summary>
    /// A complex number of double-precision parts.
    /// </summary>
    public readonly struct ComplexDouble : IFormattable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComplexDouble"/> struct.
        /// </summary>
        public ComplexDouble(double real, double imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        /// <summary>Gets the real part.</summary>
        public double Real { get; }

        /// <summary>Gets the imaginary part.</summary>
        public double Imaginary { get; }

        /// <summary>Formats the number as real+imaginary i.</summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return string.Format(formatProvider, "{0}{1:+0.###############;-0.###############}i", Real, Imaginary);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return ToString(null, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// A complex number of single-precision parts.
    /// </summary>
    public readonly struct ComplexSingle : IFormattable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComplexSingle"/> struct.
        /// </summary>
        public ComplexSingle(float real, float imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        /// <summary>Gets the real part.</summary>
        public float Real { get; }

        /// <summary>Gets the imaginary part.</summary>
        public float Imaginary { get; }

        /// <summary>Formats the number as real+imaginary i.</summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return new ComplexDouble(Real, Imaginary).ToString(format, formatProvider);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return ToString(null, CultureInfo.CurrentCulture);
        }
    }
}
