using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Provides methods that create attribute display information for specialized InstrumentFramework usage.
	/// </summary>
	public static class AttributeDisplayInformationFactory
	{
		/// <summary>
		/// Creates a new attribute display information that can be used by session attributes.
		/// </summary>
		/// <param name="formattedCurrentValue">The formatted current value to display in the UI.</param>
		/// <param name="fullName">The full name of the attribute.</param>
		/// <param name="channel">The channel.</param>
		/// 
		/// <returns>A new attribute display information that can be used by session attributes.</returns>
		public static IAttributeDisplayInformation CreateChannelAttributeDisplayInformation(string formattedCurrentValue, string fullName, string channel)
		{
			// Passing true with the caller's channel marks the display as channel based; the
			// channel string is passed on as given.
			return CreateAttributeDisplayInformation(formattedCurrentValue, fullName, true, channel);
		}

		/// <summary>
		/// Creates a new attribute display information that can be used by session attributes.
		/// </summary>
		/// <param name="formattedCurrentValue">The formatted current value to display in the UI.</param>
		/// <param name="fullName">The full name of the attribute.</param>
		/// 
		/// <returns>A new attribute display information that can be used by session attributes.</returns>
		public static IAttributeDisplayInformation CreateAttributeDisplayInformation(string formattedCurrentValue, string fullName)
		{
			// A non-channel attribute always pairs isChannelBased false with NoChannel, so the two
			// never disagree for this overload.
			return CreateAttributeDisplayInformation(formattedCurrentValue, fullName, false, NoChannel);
		}

		/// <summary>
		/// No channel.
		/// </summary>
		public const string NoChannel = "";

		/// <summary>
		/// Creates a new attribute display information that can be used by session attributes.
		/// </summary>
		/// <param name="formattedCurrentValue">The formatted current value to display in the UI.</param>
		/// <param name="fullName">The full name of the attribute.</param>
		/// <param name="isChannelBased">If the attribute is channel based.</param>
		/// <param name="channel">The channel.</param>
		/// 
		/// <returns>A new attribute display information that can be used by session attributes.</returns>
		public static IAttributeDisplayInformation CreateAttributeDisplayInformation(string formattedCurrentValue, string fullName, bool isChannelBased, string channel)
		{
			// All overloads end here, so any change to how display information is built belongs in
			// this one place.
			return new AttributeDisplayInformation(formattedCurrentValue, fullName, isChannelBased, channel);
		}
	}
}
