using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    ///     This class implements the attribute that accepts one value from a set
    ///     of discrete known values. The set of known values is also a member of
    ///     this class. Examples of this attribute behavior are the Acquisition
    ///     Type attribute found in all digitizers, and the Range attribute found
    ///     in all oscilloscopes.
    /// </summary>
    public class EnumAttribute<TEnumType> : Attribute<TEnumType>, IEnumAttribute<TEnumType>
    {
        private const bool AcceptsUserInputDefaultValue = false;
        /// <summary>
        /// Held read-only so outside code cannot change the set without going through the setter,
        /// which marks the attribute dirty.
        /// </summary>
        private ReadOnlyDictionary<TEnumType, IEnumValueInformation> _supportedEnumValueInformationPairs;

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="that">The attribute to duplicate.</param>
        public EnumAttribute(EnumAttribute<TEnumType> that) : base(that)
        {
            // Shares the source's read-only dictionary instance; both attributes hold the same
            // immutable set until one of them replaces it.
            Initialize(that._supportedEnumValueInformationPairs, that.AcceptsUserInput);
        }

        /// <inheritdoc/>
        public EnumAttribute(// Base
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            IDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs,
            TEnumType value)
            : this(
                accessBehavior,
                updateBehavior,
                helpSource,
                supportedEnumValuePairs,
                value,
                AcceptsUserInputDefaultValue)
        { }

        /// <inheritdoc/>
        public EnumAttribute(
            // Base
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            IDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs,
            TEnumType value,
            bool acceptsUserInput) : base(accessBehavior, updateBehavior, helpSource, value)
        {
            // Initialize runs after the base constructor has stored the value, so it can check
            // that value against the set and throws when the value is not a key.
            Initialize(supportedEnumValuePairs, acceptsUserInput);
        }

        /// <summary>
        /// Gets the internalized supported enum value information pairs. If a set of pairs includes
        /// a pair with a key that equals the supplied value, then verify successfully completes.
        /// </summary>
        /// <value>
        /// The supported enum value information pairs.
        /// </value>
        public ReadOnlyDictionary<TEnumType, IEnumValueInformation> SupportedEnumValueInformationPairs
        {
            get { return _supportedEnumValueInformationPairs; }
            private set            
            {
                // Compares by content, so assigning an equal set does not mark the attribute
                // dirty.
                if (!Equals(_supportedEnumValueInformationPairs, value))
                {
                    _supportedEnumValueInformationPairs = value;
                    MarkDirty();
                }
            }
        }

        /// <inheritdoc/>
        public bool AcceptsUserInput { get; private set; }

         /// <inheritdoc/>
        public string CurrentValueAsString => CurrentValueInformation.ValueAsString;

         /// <inheritdoc/>
        public AttributeStateNotification State => CurrentValueInformation.State;

        /// <summary>
        /// Gets the coerced value information.
        /// </summary>
        /// <value>
        /// The coerced value information.
        /// </value>
        protected IEnumValueInformation CurrentValueInformation
        {
            get
            {
                // Single throws when CurrentValue is not a key, so the set must always contain the
                // current value.
                return _supportedEnumValueInformationPairs
                    .Single(pair => pair.Key.Equals(CurrentValue)).Value;
            }
        }

        /// <inheritdoc/>
        protected override JToken CurrentValueAsJson
        {
            get
            {
                // Coercible attributes save the value that was asked for, not the value that was
                // applied, so an unsupported request survives a save and load.
                if (this is ICoercibleAttribute<TEnumType>)
                {
                    return DesiredValue.ToString();
                }
                return CurrentValue.ToString();
            }
            set
            {
                var newValue = value.ToString();
                var match = _supportedEnumValueInformationPairs.FirstOrDefault(kvp => string.Equals(newValue, kvp.Key.ToString()));

                // For string-typed attributes an unknown saved value is added as a new, disabled
                // entry and made current, so a loaded value is never lost. For other types an
                // unknown value is ignored.
                if (match.Equals(default(KeyValuePair<TEnumType, IEnumValueInformation>)) && typeof(TEnumType) == typeof(string))
                {
                    //Handle the case of a dynamic string EnumAttribute
                    object tempValue = newValue;
                    var supportedValues = new Dictionary<TEnumType, IEnumValueInformation>()
                    {
                        { (TEnumType)tempValue, new EnumValueInformation { ValueAsString = value.ToString(), Enabled = false, Icon = null } }
                    };

                    // The new value goes in first, so Add throws if the current set already holds
                    // that key.
                    foreach (KeyValuePair<TEnumType, IEnumValueInformation> kvp in SupportedEnumValueInformationPairs)
                    {
                        supportedValues.Add(kvp.Key, kvp.Value);
                    }
                    UpdateSupportedEnumValueInformationPairsAndValue(supportedValues, (TEnumType)tempValue);
                }
                else if(!match.Equals(default(KeyValuePair<TEnumType, IEnumValueInformation>)))
                {
                    CurrentValue = match.Key;
                }
            }
        }

        /// <inheritdoc/>
        protected override string DebuggerDisplay
        {
            get 
            {
                return string.IsNullOrWhiteSpace(HelpSource?.Identifier) ?
                    $"{CurrentValue} ({CurrentValueAsString})" :
                    $"{HelpSource.Identifier} = {CurrentValue} ({CurrentValueAsString})";
            }
        }

        /// <summary>
        /// Convert from a dictionary pairing of values and strings to one pairing values and IEnumValueInformation.
        /// </summary>
        /// <param name="enumValuePairs">The enum value pairs dictionary to convert.</param>
        /// <returns>An enum value information dictionary.</returns>
        public static IDictionary<TEnumType, IEnumValueInformation> ConvertEnumStringPairsToInformationPairs(IDictionary<TEnumType, string> enumValuePairs)
        {
            // Duplicate keys cannot occur here because the source is already a dictionary.
            return enumValuePairs.ToDictionary(kvp => kvp.Key, kvp => new EnumValueInformation(kvp.Value) as IEnumValueInformation);
        }

        /// <summary>
        /// Convert from an enumeration of values to an dictionary pairing TEnumType to IEnumValueInformation.
        /// </summary>
        /// <param name="enumValues">An enumeration of values to convert.</param>
        /// <returns>An enum value information dictionary.</returns>
        public static IDictionary<TEnumType, IEnumValueInformation> ConvertEnumStringsToInformationPairs(IEnumerable<TEnumType> enumValues)
        {
            // ToDictionary throws on duplicate values in the sequence.
            return enumValues.ToDictionary(x => x, x => new EnumValueInformation(x.ToString()) as IEnumValueInformation);
        }

        /// <summary>
        /// Convert from an enumeration of values to an dictionary pairing TEnumType to IEnumValueinformation using
        /// the given string selector.
        /// </summary>
        /// <param name="enumValues">An enumeration of values to convert.</param>
        /// <param name="stringSelector">A method to override the default string representation.</param>
        /// <returns>An enum value information dictionary.</returns>
        public static IDictionary<TEnumType, IEnumValueInformation> ConvertEnumStringsToInformationPairs(IEnumerable<TEnumType> enumValues, Func<TEnumType, string> stringSelector)
        {
            return enumValues.ToDictionary(x => x, x => new EnumValueInformation(stringSelector(x)) as IEnumValueInformation);
        }

        /// <summary>
        /// Updates the supported enum value pairs.
        /// </summary>
        /// <param name="newSupportedEnumValuePairs">The new supported enum value pairs.</param>
        public void UpdateSupportedEnumValueInformationPairs(IDictionary<TEnumType, IEnumValueInformation> newSupportedEnumValuePairs)
        {
            // Keeps the current value. For non-coercible attributes this throws if the new set
            // does not contain it.
            ForceSupportedEnumValueInformationPairs(newSupportedEnumValuePairs, CurrentValue);
        }

        /// <summary>
        /// Updates the supported enum value pairs and then coerces and/or updates the value based on the new value.
        /// </summary>
        /// <param name="enumValueInformationPairs">The new supported enum value pairs.</param>
        /// <param name="value">The value.</param>
        public void UpdateSupportedEnumValueInformationPairsAndValue(IDictionary<TEnumType, IEnumValueInformation> enumValueInformationPairs, TEnumType value)
        {
            // The set is replaced before the value, so the value is checked against the new set
            // rather than the old one.
            ForceSupportedEnumValueInformationPairs(enumValueInformationPairs, value);
            ForceCurrentValue(value);
        }

        /// <summary>
        /// Updates the supported enum value pairs and then coerces and/or updates the value based on the new value.
        /// </summary>
        /// <param name="enumValuePairs">The new supported enum value pairs.</param>
        /// <param name="value">The value.</param>
        public void UpdateSupportedEnumValuePairsAndValue(IDictionary<TEnumType, string> enumValuePairs, TEnumType value)
        {
            ForceSupportedEnumValueInformationPairs(ConvertEnumStringPairsToInformationPairs(enumValuePairs), value);
            ForceCurrentValue(value);
        }

        /// <summary>
        /// Updates the supported values and then updates the value.  Intended to be used for extremely large
        /// sets of pairs, so they do not need to be converted to string and then back to values.
        /// </summary>
        /// <param name="enumValues">The new supported values.</param>
        /// <param name="formatter">The formatter.</param>
        public void UpdateSupportedValues(IEnumerable<TEnumType> enumValues, Func<TEnumType, IEnumValueInformation> formatter)
        {
            UpdateSupportedValues(enumValues, formatter, CurrentValue);
        }

        /// <summary>
        /// Updates the supported values and then updates the value.  Intended to be used for extremely large
        /// sets of pairs, so they do not need to be converted to string and then back to values.
        /// </summary>
        /// <param name="enumValues">The new supported values.</param>
        /// <param name="formatter">The formatter.</param>
        /// <param name="value">The value.</param>
        public void UpdateSupportedValues(IEnumerable<TEnumType> enumValues, Func<TEnumType, IEnumValueInformation> formatter, TEnumType value)
        {
            var enumValuePairs = new Dictionary<TEnumType, IEnumValueInformation>();
            foreach (var enumValue in enumValues)
            {
                var enumValueInformation = formatter(enumValue);
                // Add throws on duplicate values in the sequence.
                enumValuePairs.Add(enumValue, enumValueInformation);
            }

            UpdateSupportedEnumValueInformationPairsAndValue(enumValuePairs, value);
        }

        /// <summary>
        /// Forcibly updates the coerced value.  If the value is not in the pairs, it
        /// updates it to the first pair in the enum string value pairs.
        /// </summary>
        /// <param name="value">The value.</param>
        public void CoerceAndUpdateValue(TEnumType value)
        {
            // An unsupported value falls back to the first key in enumeration order. This throws
            // if the set is empty.
            if (!_supportedEnumValueInformationPairs.ContainsKey(value))
            {
                value = _supportedEnumValueInformationPairs.Keys.First();
            }
            ForceCurrentValue(value);
        }

        /// <inheritdoc/>
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            EnumControlType controlType)
        {
            return CreateEnumViewModelAttribute(attributeUpdateStrategy, parent, name, controlType, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc/>
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            EnumControlType controlType,
            ViewModelAttributeOptions viewModelAttributeOptions)
        {
            return new EnumViewModelAttribute<TEnumType>(attributeUpdateStrategy, this, parent, name, controlType, viewModelAttributeOptions);
        }

        /// <inheritdoc/>
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            EnumControlType controlType,
            IEnumViewModelAttributeStrategy strategy)
        {
            return CreateEnumViewModelAttribute(attributeUpdateStrategy, parent, name, controlType, strategy, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc/>
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            EnumControlType controlType,
            IEnumViewModelAttributeStrategy strategy,
            ViewModelAttributeOptions viewModelAttributeOptions)
        {
            return new EnumViewModelAttribute<TEnumType>(attributeUpdateStrategy, this, parent, name, controlType, strategy, viewModelAttributeOptions);
        }

        /// <inheritdoc/>
        public IEnumViewModelAttribute CreateEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            return CreateEnumViewModelAttribute(
                attributeUpdateStrategy,
                parent: null,
                name: string.Empty,
                controlType: EnumControlType.None);
        }

        /// <inheritdoc/>
        public IEnumViewModelAttribute CreateReadOnlyEnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name)
        {
            return CreateReadOnlyEnumViewModelAttribute(attributeUpdateStrategy, parent, name, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc/>
        public IEnumViewModelAttribute CreateReadOnlyEnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name,
            ViewModelAttributeOptions viewModelAttributeOptions)
        {
            return new ReadOnlyEnumViewModelAttribute<TEnumType>(
                new EnumViewModelAttribute<TEnumType>(
                    attributeUpdateStrategy,
                    this,
                    parent,
                    name,
                    EnumControlType.None,
                    viewModelAttributeOptions));
        }

        /// <inheritdoc/>
        public IEnumViewModelAttribute CreateReadOnlyEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            return CreateReadOnlyEnumViewModelAttribute(
                attributeUpdateStrategy,
                parent: null,
                name: string.Empty);
        }

        /// <inheritdoc/>
        public IPlotThicknessViewModelAttribute CreatePlotThicknessViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name)
        {
            // This works only when TEnumType is int. For any other type the conversion throws.
            var convertedEnumAttribute = (EnumAttribute<int>)Convert.ChangeType(this, typeof(EnumAttribute<int>));

            return new PlotThicknessViewModelAttribute(attributeUpdateStrategy, convertedEnumAttribute, parent, name);
        }

        /// <inheritdoc/>
        public IPlotThicknessViewModelAttribute CreateReadOnlyPlotThicknessViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name)
        {
            var convertedEnumAttribute = (EnumAttribute<int>)Convert.ChangeType(this, typeof(EnumAttribute<int>));

            return new ReadOnlyPlotThicknessViewModelAttribute(
                new PlotThicknessViewModelAttribute(attributeUpdateStrategy, convertedEnumAttribute, parent, name));
        }

        /// <inheritdoc/>
        public IKeyedEnumViewModelAttribute CreateKeyedEnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name)
        {
            return new KeyedEnumViewModelAttribute<TEnumType>(
                attributeUpdateStrategy,
                this,
                parent,
                name,
                ViewModelAttributeOptions.None);
        }

        /// <inheritdoc/>
        public IKeyedEnumViewModelAttribute CreateKeyedEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            return CreateKeyedEnumViewModelAttribute(attributeUpdateStrategy, parent: null, name: string.Empty);
        }

        /// <inheritdoc/>
        public IKeyedEnumViewModelAttribute CreateReadOnlyKeyedEnumViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent,
            string name)
        {
            return new ReadOnlyKeyedEnumViewModelAttribute<TEnumType>(
                new KeyedEnumViewModelAttribute<TEnumType>(
                    attributeUpdateStrategy,
                    this,
                    parent,
                    name,
                    ViewModelAttributeOptions.None));
        }

        /// <inheritdoc/>
        public IKeyedEnumViewModelAttribute CreateReadOnlyKeyedEnumViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy)
        {
            return CreateReadOnlyKeyedEnumViewModelAttribute(attributeUpdateStrategy, parent: null, name: string.Empty);
        }

        /// <inheritdoc/>
        public override IViewModelAttribute CreateViewModelAttribute(
            IAttributeUpdateStrategy attributeUpdateStrategy,
            IGroupViewModelAttribute parent)
        {
            return CreateEnumViewModelAttribute(attributeUpdateStrategy, parent, Label, EnumControlType.ComboBox, ViewModelAttributeOptions.None);
        }

        /// <inheritdoc/>
        public override string CollectConfiguration()
        {
            return CurrentValueAsString;
        }

        /// <summary>
        /// Given a set of values, and a value, round to the nearest set member.  If not a number,
        /// returns the first value in the enumerator.
        /// </summary>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="values">The values.</param>
        /// <param name="value">The value.</param>
        /// <returns>The nearest value in the set to the provided value.</returns>
        public TEnumType RoundToNearest<TValue>(IDictionary<TEnumType, TValue> values, TValue value)
            where TValue : struct, IComparable, IFormattable, IConvertible
        {
            // Returns default(TEnumType) for an empty dictionary.
            TEnumType nearestKey = values.FirstOrDefault().Key;
            var nearestDifference = double.PositiveInfinity;

            var dbl = Convert.ToDouble(value);

            foreach (var kvp in values)
            {
                var tempDifference = Math.Abs(Convert.ToDouble(kvp.Value) - dbl);
                // Stops at the first increase in distance. The result is the nearest value only
                // when the values are sorted, so that distance falls and then rises. Example: for
                // values 1, 5, 10 and input 6, the distances are 5, 1, 4, so the loop stops at 10
                // and returns the key for 5. If two values are equally close, the later one wins.
                if (tempDifference > nearestDifference)
                {
                    break;
                }
                nearestDifference = tempDifference;
                nearestKey = kvp.Key;
            }

            return nearestKey;
        }

        /// <inheritdoc/>
        public virtual IEnumAttribute<TEnumType> Duplicate()
        {
            return new EnumAttribute<TEnumType>(this);
        }
        
        /// <inheritdoc/>
        protected override void DeepCopyAttribute(Attribute<TEnumType> other)
        {
            var otherEnumAttribute = (EnumAttribute<TEnumType>)other;
            // Copies into a new dictionary so this attribute does not share the other attribute's
            // set.
            var supportedEnumValuePairs = new Dictionary<TEnumType, IEnumValueInformation>();
            foreach (var supportedEnumValuePair in otherEnumAttribute.SupportedEnumValueInformationPairs)
            {
                supportedEnumValuePairs.Add(supportedEnumValuePair.Key, supportedEnumValuePair.Value);
            }
            UpdateSupportedEnumValueInformationPairsAndValue(supportedEnumValuePairs, otherEnumAttribute.CurrentValueInternal);
        }

        /// <inheritdoc/>
        protected override void VerifyValue(TEnumType enumValue)
        {
            // Instead of rejecting an unknown value, it is added as an enabled entry, so
            // verification always succeeds.
            if (!SupportedEnumValueInformationPairs.Any(kvp => kvp.Key.Equals(enumValue)))
            {
                // The value is not supported by this attribute.  Add it to the supported value information
                // but only if it is not already supported.  
                var newSupportedEnumValues = new Dictionary<TEnumType, IEnumValueInformation>(SupportedEnumValueInformationPairs)
                {
                    {enumValue, new EnumValueInformation { ValueAsString = enumValue.ToString(), Enabled = true}}
                };
                UpdateSupportedEnumValueInformationPairs(newSupportedEnumValues);
            }
        }

        /// <inheritdoc/>
        protected override void ReformatFromValue(TEnumType value)
        {
        }

        /// <summary>
        /// Throws AttributeOutOfRangeException when the value is not a key in the set.
        /// </summary>
        private static void VerifySupportedEnumValuePairsAndValue(ReadOnlyDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs, TEnumType enumValue)
        {
            if (!supportedEnumValuePairs.Any(pair => pair.Key.Equals(enumValue)))
            {
                throw new AttributeOutOfRangeException(
                    Strings.Value,
                    enumValue,
                    Strings.ValueNotSupported);
            }
        }

        private static bool Equals(ReadOnlyDictionary<TEnumType, IEnumValueInformation> pair1, ReadOnlyDictionary<TEnumType, IEnumValueInformation> pair2)
        {
            if (ReferenceEquals(pair1, pair2))
            {
                return true;
            }
            if (pair1 == null || pair2 == null)
            {
                return false;
            }
            if (pair1.Count != pair2.Count)
            {
                return false;
            }
            foreach (var kvp in pair1)
            {
                IEnumValueInformation otherEnumValueInformationValue;
                var otherEnumValueInformationExists = pair2.TryGetValue(kvp.Key, out otherEnumValueInformationValue);
                if (!otherEnumValueInformationExists)
                {
                    return false;
                }
                // Depends on IEnumValueInformation.Equals; if that compares references, sets with
                // equivalent but separate entries count as different.
                if (!kvp.Value.Equals(otherEnumValueInformationValue))
                {
                    return false;
                }
            }
            return true;
        }

        private void Initialize(IDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs, bool acceptsUserInput)
        {
            var readOnlySupportedEnumValuePairs = new ReadOnlyDictionary<TEnumType, IEnumValueInformation>(supportedEnumValuePairs);
            _supportedEnumValueInformationPairs = readOnlySupportedEnumValuePairs;
            AcceptsUserInput = acceptsUserInput;

            // Coercible attributes compute their coerced value before the base value is checked,
            // and are then marked clean, so building one does not leave it dirty.
            var coercibleAttribute = this as ICoercibleAttribute<TEnumType>;
            if (coercibleAttribute != null)
            {
                coercibleAttribute.UpdateCoercedValue();
                MarkClean();
            }

            VerifySupportedEnumValuePairsAndValue(readOnlySupportedEnumValuePairs, CurrentValueInternal);
        }

        private void ForceSupportedEnumValueInformationPairs(IDictionary<TEnumType, IEnumValueInformation> newSupportedEnumValuePairs, TEnumType value)
        {
            // An empty set is ignored and the old set is kept, so the set can never become empty
            // through this path.
            if (!newSupportedEnumValuePairs.Any())
            {
                return;
            }

            var readOnlySupportedEnumValuePairs = new ReadOnlyDictionary<TEnumType, IEnumValueInformation>(newSupportedEnumValuePairs);

            var coercibleAttribute = this as ICoercibleAttribute<TEnumType>;
            // Only non-coercible attributes need the value in the new set; coercible ones snap to
            // an allowed value afterwards.
            if (!(this is ICoercibleAttribute<TEnumType>))
            {
                VerifySupportedEnumValuePairsAndValue(readOnlySupportedEnumValuePairs, value);
            }

            SupportedEnumValueInformationPairs = readOnlySupportedEnumValuePairs;

            if (coercibleAttribute != null)
            {
                // Runs after the set is replaced, so coercion uses the new set.
                coercibleAttribute.UpdateCoercedValue();
            }
        }
    }
}
