using System.Collections.ObjectModel;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Implements the <see cref="IEnumViewModelAttributeStrategy"/> interface in terms of a <see cref="IEnumAttribute{TEnum}"/>.
    /// </summary>
    internal sealed class EnumViewModelAttributeStrategyForEnumAttribute<TEnumType> : IEnumViewModelAttributeStrategy, IUpdateActionFactory
    {
        #region Private fields
        private readonly IEnumAttribute<TEnumType> attribute;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="attribute">The underlying enum attribute.</param>
        public EnumViewModelAttributeStrategyForEnumAttribute(IEnumAttribute<TEnumType> attribute)
        {
            this.attribute = attribute;
        }

        #region IEnumViewModelAttributeStrategy Members
        /// <summary>
        /// Gets the current enum value as a string.
        /// </summary>
        public string CurrentValueAsString
        {
            get { return attribute.CurrentValueAsString; }
        }

        /// <summary>
        /// Gets the pairs of supported enum values and their metadata.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IEnumValueInformation> SupportedValuesAndInformation
        {
            get
            {
                // A new collection is built on every get, so callers receive a snapshot of the
                // supported values.
                return new ObservableCollection<IEnumValueInformation>(attribute.SupportedEnumValueInformationPairs.Values);
            }
        }
        #endregion

        #region IUpdateActionFactory Members
        /// <summary>
        /// Creates an object representing an update action to the underlying hardware resource.
        /// </summary>
        /// <param name="value">The value to update the attribute to.</param>
        /// <param name="completion">A callback to be invoked on completion of the update.</param>
        /// <returns>The update action to invoke later, or null if none created.</returns>
        public IUpdateAction CreateUpdateAction(object value, System.Action completion)
        {
            // We need to deal with e.g. IEnumViewModelAttributeStrategy.CurrentValueAsString not being the same string as
            // EnumAttributeInformation.ValueAsString.
            // e.g. 'u' vs 'u 250' (Unit attribute on PowerSensorChannel).
            var kvp = attribute.SupportedEnumValueInformationPairs.FirstOrDefault(kvp1 => System.Object.Equals(value, kvp1.Value.ValueAsString));
            // When no entry matches, FirstOrDefault returns a default pair, and the update is
            // created with default(TEnumType).
            var enumValue = kvp.Key;
            return attribute.CreateUpdateAction(enumValue, completion);
        }
        #endregion
    }
}
