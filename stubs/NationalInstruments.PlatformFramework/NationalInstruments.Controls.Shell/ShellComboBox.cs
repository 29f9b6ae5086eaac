// Stand-in for NationalInstruments.Controls.Shell.ShellComboBox of the maker's shell controls: the host's styled combo box.
using System.Windows.Controls;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// A combo box in the host's style.
    /// </summary>
    public class ShellComboBox : ComboBox
    {
    }
}
