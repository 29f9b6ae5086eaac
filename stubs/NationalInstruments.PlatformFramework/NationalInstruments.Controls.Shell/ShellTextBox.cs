// Stand-in for NationalInstruments.Controls.Shell.ShellTextBox of the maker's shell controls: the host's styled text box.
using System.Windows.Controls;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// A text box in the host's style.
    /// </summary>
    public class ShellTextBox : TextBox
    {
    }
}
