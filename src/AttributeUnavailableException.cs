using System;
using System.Runtime.Serialization;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// The exception that is thrown when the attribute cannot be accessed at this time due to the state
	/// of the plugin.
	/// </summary>
	[Serializable]
	public class AttributeUnavailableException : InvalidOperationException, ISerializable
	{
		/// <summary>
		/// Creates an instance of the <see cref="AttributeUnavailableException"/> class.
		/// </summary>
		public AttributeUnavailableException() : base()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeUnavailableException"/> class with
		/// the specified error message.
		/// </summary>
		/// <param name="message">The description of the error.</param>
		public AttributeUnavailableException(string message) : base(message)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeUnavailableException"/> class with
		/// the specified error message and a reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		/// <param name="message">The description of the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public AttributeUnavailableException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeUnavailableException"/> class with
		/// the specified error message and the access that was attempted.
		/// </summary>
		/// <param name="accessCausingException">The access causing the exception.</param>
		/// <param name="message">The description of the error.</param>
		public AttributeUnavailableException(bool accessCausingException, string message) : base(message)
		{
			// Only this constructor sets the flag; all other constructors leave it false.
			AccessCausingException = accessCausingException;
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeUnavailableException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		protected AttributeUnavailableException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Gets the access that caused this exception to be thrown.
		/// </summary>
		public bool AccessCausingException { get; private set; }
	}
}
