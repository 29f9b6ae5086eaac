using System;
using System.Runtime.Serialization;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// The exception that is thrown when the value provided is incompatible with the attribute.
	/// </summary>
	[Serializable]
	public class AttributeOutOfRangeException : ArgumentOutOfRangeException, ISerializable
	{
		/// <summary>
		/// Creates an instance of the <see cref="AttributeOutOfRangeException"/> class.
		/// </summary>
		public AttributeOutOfRangeException() : base()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeOutOfRangeException"/> class with
		/// the specified error message.
		/// </summary>
		/// <param name="message">The description of the error.</param>
		public AttributeOutOfRangeException(string message) : base(null, message)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeOutOfRangeException"/> class with
		/// the specified error message and a reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		/// <param name="message">The description of the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public AttributeOutOfRangeException(string message, Exception innerException) : base(message, innerException)
		{
		}

		///<inheritdoc/>
		public AttributeOutOfRangeException(string paramName, string message) : base(paramName, message)
		{
		}

		///<inheritdoc/>
		public AttributeOutOfRangeException(string paramName, object actualValue, string message) : base(paramName, actualValue, message)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeOutOfRangeException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		protected AttributeOutOfRangeException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
