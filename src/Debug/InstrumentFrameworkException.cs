using System;
using System.Runtime.Serialization;

namespace NationalInstruments.InstrumentFramework.Debug
{
    /// <summary>
    /// Represents errors that occur during instrument framework execution.
    /// </summary>
    [Serializable]
    public class InstrumentFrameworkException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentFrameworkException"/> class.
        /// </summary>
        public InstrumentFrameworkException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentFrameworkException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InstrumentFrameworkException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentFrameworkException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference if no inner exception is specified.</param>
        public InstrumentFrameworkException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentFrameworkException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected InstrumentFrameworkException(SerializationInfo serializationInfo, StreamingContext streamingContext) :
            base(serializationInfo, streamingContext)
        {
        }
    }
}
