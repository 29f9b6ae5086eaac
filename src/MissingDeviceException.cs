using System;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Represents the exception thrown when a device is missing.
	/// </summary>
	public sealed class MissingDeviceException : Exception
	{
		/// <summary>
		/// Not marked serializable, unlike the other exceptions here.
		/// </summary>
		public MissingDeviceException()
		{
		}

		public MissingDeviceException(string message)
			: base(message)
		{
		}

		public MissingDeviceException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
