using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class AttributeSetterAction
    {
        /// <summary>
        /// canExecuteAction is stored as given, with no checks.
        /// </summary>
        public AttributeSetterAction(Action action, bool canExecuteAction)
        {
            Action = action;
            CanExecuteAction = canExecuteAction;
        }

        public Action Action { get; }
        /// <summary>
        /// If this is true, then the action can be combined with the
        /// previous action.  We should always assume this is false unless we're at 
        /// a very low level.
        /// </summary>
        public bool CanExecuteAction { get; }
    }
}
