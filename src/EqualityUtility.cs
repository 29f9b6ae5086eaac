using System;
using System.Runtime.CompilerServices;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Utility class used to perform equality operations on floating point values.
  /// </summary>
  public static class EqualityUtility
  {
    #region Private Data Members
    /// <summary>
    /// At 1e-16 this is below the gap between doubles near 1.0, so for values of that size or
    /// larger the default check works as an exact equality test.
    /// </summary>
    private const double EqualityTolerance = 1e-16;
    #endregion

    #region Methods
    /// <summary>
    /// Determine if two floating-point numbers are equal within some tolerance value.
    /// </summary>
    /// <param name="a">First floating-point number.</param>
    /// <param name="b">Second floating-point number.</param>
    /// <returns>True if the two floats are equal within the defined tolerance; false otherwise.</returns>
    public static bool EqualWithinTolerance(double a, double b) => EqualWithinTolerance(a, b, EqualityTolerance);

    /// <summary>
    /// Determine if two floating-point numbers are equal within some tolerance value.
    /// </summary>
    /// <param name="a">First floating-point number.</param>
    /// <param name="b">Second floating-point number.</param>
    /// <param name="tolerance">Application-defined tolerance.</param>
    /// <returns>True if the two floats are equal within the defined tolerance; false otherwise.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool EqualWithinTolerance(double a, double b, double tolerance) => Math.Abs(a - b) < tolerance;

    /// <summary>
    /// Determine if first floating-point number is greater than the second floating-point number outside some tolerance value.
    /// </summary>
    /// <param name="a">First floating-point number.</param>
    /// <param name="b">Second floating-point number.</param>
    /// <returns>True if the first is greater than the second outside the defined tolerance; false otherwise.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool GreaterThanWithTolerance(double a, double b) => (a - b) > EqualityTolerance;

    /// <summary>
    /// Determine if first floating-point number is lesser than the second floating-point number outside some tolerance value.
    /// </summary>
    /// <param name="a">First floating-point number.</param>
    /// <param name="b">Second floating-point number.</param>
    /// <returns>True if the first is lesser than the second outside the defined tolerance; false otherwise.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool LesserThanWithTolerance(double a, double b) => (b - a) > EqualityTolerance;

    /// <summary>Determine if two floating-point numbers are equal within some relative tolerance value.</summary>
    /// <param name="a">The first number.</param>
    /// <param name="b">The second number being tested against number a.</param>
    /// <param name="percentErrorTolerance">The error tolerance (percent of relative error) within which to consider a equal to b; 0.005 represents 0.5% allowed error.</param>
    /// <returns>True if the two floating-point numbers are equal within the specified relative error tolerance; false otherwise. </returns>
    /// <example>A percentErrorTolerance of 0.005 would return true if a=1.0 and b=1.004 because the percent error between the two numbers is 0.4%. A relative nearness check is inherently dynamic and scaling over its computed range.</example>
    public static bool EqualWithinRelativeError(double a, double b, double percentErrorTolerance)
    {
      // Reference for this algorithm: Floating-Point Tricks.
      // Short circuit -0 and 0.
      if (a.Equals(b))
      {
        // This also catches +0 versus -0, which compare equal, so the division below never meets a
        // zero from two zeros.
        return true;
      }

      // Short circuit for infinities.
      if (double.IsInfinity(a))
      {
        // An infinity equals only the same infinity; the relative error against a finite value or
        // the other sign would be infinite or NaN.
        return a.Equals(b);
      }

      if (double.IsInfinity(b))
      {
        return a.Equals(b);
      }

      // Short-circuit for NaN.
      if (double.IsNaN(a))
      {
        // NaN never equals itself through ==, but double.Equals treats NaN as equal to NaN, so two
        // NaNs return true here.
        return a.Equals(b);
      }

      if (double.IsNaN(b))
      {
        return a.Equals(b);
      }

      // Calculate the relative error.
      double max = Math.Max(a, b);
      // With a max of zero the other value must be negative, so the negative one becomes the
      // divisor; for a=0, b=-2 the error is |2/-2| = 1.
      if (max.Equals(0.0))
      {
        max = Math.Min(a, b);
      }

      // The difference is divided by the larger value, not the smaller, so the check is not
      // symmetric in scale: a=1.0, b=1.004 gives 0.004/1.004, about 0.398%.
      double percentError = Math.Abs((a - b) / max);
      // The bound is inclusive, unlike EqualWithinTolerance, so an error exactly at the tolerance
      // passes.
      return percentError <= percentErrorTolerance;
    }
    #endregion
  }
}
