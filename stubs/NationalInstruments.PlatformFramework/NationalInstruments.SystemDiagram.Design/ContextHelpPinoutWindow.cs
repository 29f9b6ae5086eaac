// Stand-in for NationalInstruments.SystemDiagram.Design.ContextHelpPinoutWindow of the host's context help: the stand-in host shows no pinouts.
using System;
using NationalInstruments.Composition;
using NationalInstruments.Shell;

namespace NationalInstruments.SystemDiagram.Design
{
    /// <summary>
    /// The host's window of device pinouts.
    /// </summary>
    public static class ContextHelpPinoutWindow
    {
        /// <summary>Whether the pinout window can be shown for the parameter; never, in the stand-in host.</summary>
        public static bool CanLaunchPinoutWindowHelper(BaseCommandParameter commandParameter, ICompositionHost host) => false;

        /// <summary>The command that shows the pinout window; it never runs in the stand-in host.</summary>
        public static ICommandEx PinoutMenuCommand { get; } = new DisabledCommand();

        private sealed class DisabledCommand : ICommandEx
        {
            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => false;

            public void Execute(object parameter)
            {
            }
        }
    }
}
