// Stand-in for NationalInstruments.Controls.Primitives.IRange of the maker's controls assembly.
namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// A range of a control or axis, whose bounds are boxed values of the range's type.
    /// </summary>
    public interface IRange
    {
        /// <summary>
        /// Gets the lower bound.
        /// </summary>
        object GetMinimum();

        /// <summary>
        /// Gets the upper bound.
        /// </summary>
        object GetMaximum();
    }
}
