// Stand-in for NationalInstruments.Core.IO.LogicException of the maker's core assembly.
using System;

namespace NationalInstruments.Core.IO
{
    /// <summary>
    /// Thrown when the program reaches a state that its logic rules out.
    /// </summary>
    public class LogicException : Exception
    {
        /// <summary>Initializes a new instance with the message.</summary>
        public LogicException(string message)
            : base(message)
        {
        }
    }
}
