// Stand-in for NationalInstruments.Controls.Shell.ShellRelayCommand of the host's UI shell: a command that runs a handler with the shell's parameter, host and edit site.
using System;
using NationalInstruments.Composition;
using NationalInstruments.Shell;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// A shell command that runs a handler.
    /// </summary>
    public class ShellRelayCommand : ICommandEx
    {
        private readonly Action<ICommandParameter, ICompositionHost, DocumentEditSite> _execute;

        /// <summary>
        /// Creates a command that runs <paramref name="execute"/>.
        /// </summary>
        public ShellRelayCommand(Action<ICommandParameter, ICompositionHost, DocumentEditSite> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged { add { } remove { } }

        /// <inheritdoc />
        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// Runs the handler. An edit site given as the parameter is passed on with its host; the stand-in shell has no other.
        /// </summary>
        public void Execute(object parameter)
        {
            var site = parameter as DocumentEditSite;
            _execute(parameter as ICommandParameter, site?.Host, site);
        }
    }
}
