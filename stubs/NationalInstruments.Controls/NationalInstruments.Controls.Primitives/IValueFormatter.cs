// Stand-in for NationalInstruments.Controls.Primitives.IValueFormatter of the maker's controls assembly.
namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// Turns values into text.
    /// </summary>
    public interface IValueFormatter
    {
        /// <summary>
        /// Formats the value as text.
        /// </summary>
        string Format<TData>(TData value, ValuePresenterArgs args);
    }
}
