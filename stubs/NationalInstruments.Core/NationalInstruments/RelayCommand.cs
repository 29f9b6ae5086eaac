// Stand-in for NationalInstruments.RelayCommand of the maker's core assembly.
using System;
using System.Windows.Input;

namespace NationalInstruments
{
    /// <summary>
    /// A command that runs a delegate, when a second delegate (if any) allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        /// <summary>
        /// Creates a command that can always run.
        /// </summary>
        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a command that can run when <paramref name="canExecute"/> says so.
        /// </summary>
        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <inheritdoc />
        public event EventHandler CanExecuteChanged;

        /// <inheritdoc />
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        /// <inheritdoc />
        public void Execute(object parameter) => _execute(parameter);
    }
}
