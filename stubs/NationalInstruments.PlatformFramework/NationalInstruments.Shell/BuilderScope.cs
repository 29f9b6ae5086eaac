// Stand-in for NationalInstruments.Shell.BuilderScope of the host's UI shell.
using System;

namespace NationalInstruments.Shell
{
    /// <summary>
    /// A scope of a builder that runs its closing action once, when disposed.
    /// </summary>
    public sealed class BuilderScope : IDisposable
    {
        private Action _close;

        /// <summary>
        /// Makes a scope that runs the action when disposed.
        /// </summary>
        public BuilderScope(Action close)
        {
            _close = close;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _close?.Invoke();
            _close = null;
        }
    }
}
