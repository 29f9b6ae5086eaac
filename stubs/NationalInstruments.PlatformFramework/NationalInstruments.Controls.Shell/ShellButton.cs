// Stand-in for NationalInstruments.Controls.Shell.ShellButton of the maker's shell controls: the host's styled button.
using System.Windows.Controls;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// A button in the host's style.
    /// </summary>
    public class ShellButton : Button
    {
    }
}
