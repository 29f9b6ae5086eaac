// Stand-in for NationalInstruments.Controls.NumericTextBoxInteractionModes of the maker's controls assembly.
using System;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// The ways a user may change the value of a numeric text box.
    /// </summary>
    [Flags]
    public enum NumericTextBoxInteractionModes
    {
        /// <summary>No interaction.</summary>
        None = 0,

        /// <summary>Typing a value.</summary>
        TextInput = 1,

        /// <summary>The up and down arrow keys.</summary>
        ArrowKeys = 2,

        /// <summary>The increment and decrement buttons.</summary>
        ButtonClicks = 4,

        /// <summary>The increment indicator.</summary>
        IncrementIndicator = 8,
    }
}
