using System;
using System.Threading;

namespace NationalInstruments.InstrumentFramework.Internal.Attributes
{
    /// <summary>
    /// Runs an action when disposed, once, such as releasing a lock taken for a using block.
    /// </summary>
    internal sealed class DisposeAction : IDisposable
    {
        private Action _action;

        public DisposeAction(Action action)
        {
            _action = action;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _action, null)?.Invoke();
        }
    }
}
