// Stand-in for NationalInstruments.CommonModel.ChoiceCommandParameterChoice of the host's command model: one choice of a choice command (a combo box item), or a separator.
using System.Windows.Media;

namespace NationalInstruments.CommonModel
{
    /// <summary>
    /// One choice of a choice command.
    /// </summary>
    public class ChoiceCommandParameterChoice
    {
        /// <summary>
        /// A separator between groups of choices; it has no value.
        /// </summary>
        public static ChoiceCommandParameterChoice Separator { get; } = new ChoiceCommandParameterChoice(null, null, string.Empty, false);

        /// <summary>
        /// Creates a choice.
        /// </summary>
        /// <param name="value">The value the choice stands for.</param>
        /// <param name="icon">The choice's icon; the stand-in shows none.</param>
        /// <param name="label">The text shown for the choice.</param>
        /// <param name="isEnabled">Whether the choice can be picked.</param>
        public ChoiceCommandParameterChoice(object value, ImageSource icon, string label, bool isEnabled)
        {
            Value = value;
            Label = label;
            IsEnabled = isEnabled;
        }

        /// <summary>Gets the value the choice stands for.</summary>
        public object Value { get; }

        /// <summary>Gets the text shown for the choice.</summary>
        public string Label { get; }

        /// <summary>Gets a value indicating whether the choice can be picked.</summary>
        public bool IsEnabled { get; }

        /// <inheritdoc />
        public override string ToString() => Label;
    }
}
