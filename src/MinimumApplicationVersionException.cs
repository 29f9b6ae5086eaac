using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the exception thrown when the minimum application version is not met for an operation or instrument.
    /// </summary>
    [Serializable]
    [SuppressMessage("Reliability", "CA2229:Implement serialization constructors", Justification = "This constructor is needed for serialization when remoting. This is a sealed public type, so follow .NET recommendation and add all 4 constructors.")]
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Constructor needed for .NET serialization")]
    public sealed class MinimumApplicationVersionException : Exception
    {
        /// <summary>
        /// Standard exception constructors so callers can raise it with or without a message and
        /// inner exception.
        /// </summary>
        public MinimumApplicationVersionException()
        {
        }

        public MinimumApplicationVersionException(string message)
            : base(message)
        {
        }

        public MinimumApplicationVersionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        // this constructor needed for serialization when remoting
        private MinimumApplicationVersionException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
