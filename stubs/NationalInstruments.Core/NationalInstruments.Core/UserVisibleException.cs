// Stand-in for NationalInstruments.Core.UserVisibleException of the maker's core assembly.
using System;

namespace NationalInstruments.Core
{
    /// <summary>
    /// An exception whose message is meant to be shown to the user.
    /// </summary>
    public class UserVisibleException : Exception
    {
        /// <summary>
        /// Creates an exception with no message.
        /// </summary>
        public UserVisibleException()
        {
        }

        /// <summary>
        /// Creates an exception with the given message.
        /// </summary>
        public UserVisibleException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an exception with the given message and cause.
        /// </summary>
        public UserVisibleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
