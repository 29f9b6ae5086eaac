// Stand-in for the platform's InvalidStateException (NationalInstruments.Core): thrown when code reaches a state it does not expect.
using System;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Thrown when an object is in a state the code does not expect.
    /// </summary>
    public class InvalidStateException : Exception
    {
        /// <summary>
        /// Creates the exception with the message.
        /// </summary>
        public InvalidStateException(string message)
            : base(message)
        {
        }
    }
}
