// Stand-in for NationalInstruments.Core.UserVisibleException of the maker's core assembly.
using System;

namespace NationalInstruments.Core
{
    /// <summary>
    /// An exception whose message is meant to be shown to the user.
    /// </summary>
    public class UserVisibleException : Exception
    {
        /// <summary>Initializes a new instance.</summary>
        public UserVisibleException()
        {
        }

        /// <summary>Initializes a new instance with the message.</summary>
        public UserVisibleException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a new instance with the message and the exception that caused it.</summary>
        public UserVisibleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Gets the message to show to the user.</summary>
        public string UserVisibleMessage => Message;
    }
}
