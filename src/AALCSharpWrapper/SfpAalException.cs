/*
 * Defines an internal exception that derives from InvalidOperationException, so handlers for that
 * base type also catch it. It can carry an integer error code along with its message.
 */
namespace NationalInstruments.InstrumentFramework.AALCSharpWrapper
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    internal class SfpAalException : InvalidOperationException
    {
        public SfpAalException()
        {
        }

        public SfpAalException(string message) : base(message)
        {
        }

        public SfpAalException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Only this constructor sets ErrorCode; every other constructor leaves it at 0.
        /// </summary>
        public SfpAalException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        protected SfpAalException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public int ErrorCode { get; private set; }
    }
}
