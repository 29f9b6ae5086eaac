// Stand-in for NationalInstruments.Controls.Shell.ICommandParameter of the host's UI shell: the parameter a shell command runs with.
namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// The parameter a shell command runs with.
    /// </summary>
    public interface ICommandParameter
    {
    }
}
