// Stand-in for NationalInstruments.Shell.ICommandEx of the host's UI shell.
using System.Windows.Input;

namespace NationalInstruments.Shell
{
    /// <summary>
    /// A command of the host's UI shell.
    /// </summary>
    public interface ICommandEx : ICommand
    {
    }
}
