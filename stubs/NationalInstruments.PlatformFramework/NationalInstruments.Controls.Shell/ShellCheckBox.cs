// Stand-in for NationalInstruments.Controls.Shell.ShellCheckBox of the maker's shell controls: the host's styled check box.
using System.Windows.Controls;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// A check box in the host's style.
    /// </summary>
    public class ShellCheckBox : CheckBox
    {
    }
}
