// Stand-in for NationalInstruments.Controls.StringControl of the maker's controls assembly: a text box.
using System.Windows.Controls;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// A control that edits a string.
    /// </summary>
    public class StringControl : TextBox
    {
    }
}
