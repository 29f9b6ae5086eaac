using System;
using NationalInstruments;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Protects access to a concurrently used state that can be either "allowed" or "not allowed".
    ///
    /// An instance starts in the state given to its constructor. The Allowed property returns the
    /// current state. Callers invoke MarkNotAllowed or MarkAllowed to change the state.
    ///
    /// A wrapper is provided around the state variable so that every read and write of it
    /// is done under a lock.
    /// </summary>
    internal sealed class AccessAllowed
    {
        /// <summary>
        /// Every read and write goes through this lock, so a reader never sees a torn or stale
        /// value from another thread.
        /// </summary>
        private readonly Object _accessLock = new Object();
        private bool _allowed;

        public AccessAllowed(bool initiallyAllowed)
        {
            _allowed = initiallyAllowed;
        }

        /// <summary>
        /// The value can change right after it is returned; callers that need to check and then act
        /// must synchronize that themselves.
        /// </summary>
        public bool Allowed
        {
            get
            {
                lock (_accessLock)
                {
                    return _allowed;
                }
            }
        }

        /// <summary>
        /// Assigns the "allowed" state variable to False.
        /// </summary>
        public void MarkNotAllowed()
        {
            lock (_accessLock)
            {
                _allowed = false;
            }
        }

        /// <summary>
        /// Assigns the "allowed" state variable to True.
        /// </summary>
        public void MarkAllowed()
        {
            lock (_accessLock)
            {
                _allowed = true;
            }
        }
    }
}
