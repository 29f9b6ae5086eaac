// Stand-in for NationalInstruments.ComplexDouble and NationalInstruments.ComplexSingle of the maker's common assembly.
namespace NationalInstruments
{
    /// <summary>
    /// A complex number of double-precision parts.
    /// </summary>
    public readonly struct ComplexDouble
    {
    }

    /// <summary>
    /// A complex number of single-precision parts.
    /// </summary>
    public readonly struct ComplexSingle
    {
    }
}
