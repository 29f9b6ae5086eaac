using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Represents the exception thrown when no driver factory is available for an operation or session.
	/// </summary>
	[Serializable]
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Constructor needed for .NET serialization")]
    public sealed class MissingDriverFactoryException : Exception
	{
		/// <summary>
		/// Standard constructors; carries no extra data beyond message and inner exception.
		/// </summary>
		public MissingDriverFactoryException()
		{
		}

		public MissingDriverFactoryException(string message)
			: base(message)
		{
		}

		public MissingDriverFactoryException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Serialization constructor called by the runtime when rebuilding the exception.
		/// </summary>
		private MissingDriverFactoryException(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base(serializationInfo, streamingContext)
		{
		}
	}
}
