// Stand-in for NationalInstruments.Controls.Primitives.IValueFormatter of the maker's controls assembly.
namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// Turns values into text and back.
    /// </summary>
    public interface IValueFormatter
    {
        /// <summary>
        /// Formats the value as text.
        /// </summary>
        string Format<TData>(TData value, ValuePresenterArgs args);

        /// <summary>
        /// Parses the text into a value; throws when it can't.
        /// </summary>
        TData Parse<TData>(string value, ValuePresenterArgs args);

        /// <summary>
        /// Parses the text into a value; returns false when it can't.
        /// </summary>
        bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue);
    }
}
