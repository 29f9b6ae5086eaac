using System;
using System.Runtime.Serialization;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// The exception that is thrown when an attempt to read or write to an attribute with an invalid access mode is made.
	/// </summary>
	[Serializable]
	public class AttributeAccessException : InvalidOperationException, ISerializable
	{
		/// <summary>
		/// Creates an instance of the <see cref="AttributeAccessException"/> class.
		/// </summary>
		public AttributeAccessException() : base()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeAccessException"/> class with
		/// the specified error message.
		/// </summary>
		/// <param name="message">The description of the error.</param>
		public AttributeAccessException(string message) : base(message)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeAccessException"/> class with
		/// the specified error message and a reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		/// <param name="message">The description of the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public AttributeAccessException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeAccessException"/> class with
		/// the specified error message and the access that was attempted.
		/// </summary>
		/// <param name="accessCausingException">The access causing the exception.</param>
		/// <param name="message">The description of the error.</param>
		public AttributeAccessException(AttributeAccess accessCausingException, string message) : base(message)
		{
			// Only this constructor records the attempted access; the other constructors leave
			// AccessCausingException at the enum's default value.
			AccessCausingException = accessCausingException;
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeAccessException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		protected AttributeAccessException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Gets the access that caused this exception to be thrown.
		/// </summary>
		public AttributeAccess AccessCausingException { get; private set; }
	}
}
