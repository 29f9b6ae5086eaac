using System;
using System.Runtime.Serialization;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// The exception that is thrown when an operation is incompatible with the update behavior of the attribute.
	/// </summary>
	[Serializable]
	public class AttributeUpdateBehaviorException : InvalidOperationException, ISerializable
	{
		/// <summary>
		/// Creates an instance of the <see cref="AttributeUpdateBehaviorException"/> class.
		/// </summary>
		public AttributeUpdateBehaviorException() : base()
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeUpdateBehaviorException"/> class with
		/// the specified error message.
		/// </summary>
		/// <param name="message">The description of the error.</param>
		public AttributeUpdateBehaviorException(string message) : base(message)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeUpdateBehaviorException"/> class with
		/// the specified error message and a reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		/// <param name="message">The description of the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public AttributeUpdateBehaviorException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeUpdateBehaviorException"/> class with
		/// the specified error message and the update behavior that caused it.
		/// </summary>
		/// <param name="updateBehaviorCausingException">The update behavior causing the exception.</param>
		/// <param name="message">The description of the error.</param>
		public AttributeUpdateBehaviorException(UpdateBehavior updateBehaviorCausingException, string message) : base(message)
		{
			// The property is get-only, so only this constructor sets it; the others leave the
			// enum's default value.
			UpdateBehaviorCausingException = updateBehaviorCausingException;
		}

		/// <summary>
		/// Creates an instance of the <see cref="AttributeUpdateBehaviorException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		protected AttributeUpdateBehaviorException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Gets the update behavior that caused this exception to be thrown.
		/// </summary>
		public UpdateBehavior UpdateBehaviorCausingException { get; }
	}
}
