// Stand-in for NationalInstruments.Controls.Shell.ShellToggleButton of the maker's shell controls: the host's styled toggle button.
using System.Windows.Controls.Primitives;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// A toggle button in the host's style.
    /// </summary>
    public class ShellToggleButton : ToggleButton
    {
    }
}
