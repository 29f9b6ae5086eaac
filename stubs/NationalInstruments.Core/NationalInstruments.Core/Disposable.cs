// Stand-in for NationalInstruments.Core.Disposable of the maker's core assembly.
using System;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A base class that runs <see cref="DisposeManagedResources"/> once, on the first <see cref="Dispose"/>.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        /// <summary>
        /// Gets whether the object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Releases the object's resources.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            DisposeManagedResources();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the managed resources; derived classes call the base.
        /// </summary>
        protected virtual void DisposeManagedResources()
        {
        }
    }
}
