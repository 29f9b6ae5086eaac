// Stand-in for NationalInstruments.Core.ExceptionHelper of the maker's core assembly.
using System;
using System.Threading;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Decides which exceptions a catch-all handler may swallow.
    /// </summary>
    public static class ExceptionHelper
    {
        /// <summary>
        /// False for the exceptions that leave the process in a state that must not go on.
        /// </summary>
        public static bool ShouldExceptionBeCaught(this Exception exception)
        {
            return !(exception is OutOfMemoryException
                || exception is StackOverflowException
                || exception is AccessViolationException
                || exception is ThreadAbortException);
        }
    }
}
