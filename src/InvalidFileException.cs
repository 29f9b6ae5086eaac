using System;
using Newtonsoft.Json;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    ///     Represents an error that occurs when the specified property is not found in an instrument file.
    /// </summary>
    public sealed class InvalidFileException : InstrumentFrameworkException
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidFileException" /> class.
        /// </summary>
        public InvalidFileException()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidFileException" /> class with a specified message.
        /// </summary>
        public InvalidFileException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidFileException" /> class with a specified message and a
        ///     reference to the inner exception that is the cause of this exception.
        /// </summary>
        public InvalidFileException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
