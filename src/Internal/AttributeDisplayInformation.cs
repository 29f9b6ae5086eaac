/*
 * Immutable holder for how an attribute is displayed: its formatted current value, full name,
 * whether it is channel-based, and its channel, all fixed at construction.
 */
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class AttributeDisplayInformation : IAttributeDisplayInformation
    {
        /// <summary>
        /// Stores each argument unchanged and without checks, so Channel is kept even when
        /// isChannelBased is false.
        /// </summary>
        public AttributeDisplayInformation(string formattedCurrentValue, string fullName, bool isChannelBased, string channel)
        {
            FormattedCurrentValue = formattedCurrentValue;
            FullName = fullName;
            IsChannelBased = isChannelBased;
            Channel = channel;
        }

        #region IAttributeDisplayInformation Members

        public string Channel { get; }

        public string FormattedCurrentValue { get; }

        public bool IsChannelBased { get; }

        public string FullName { get; }

        #endregion
    }
}
