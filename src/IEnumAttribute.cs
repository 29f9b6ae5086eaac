using NationalInstruments.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for enum attribute, defines all functions needed for enum
    /// </summary>
    /// <typeparam name="TEnumType"></typeparam>
    public interface IEnumAttribute<TEnumType> : IAttribute,
                                                 IEnumViewModelAttributeFactory,
                                                 IPlotThicknessViewModelAttributeFactory,
                                                 IKeyedEnumViewModelAttributeFactory
    {
        /// <summary>
        /// Gets or sets current value of the enum attribute
        /// </summary>
        TEnumType CurrentValue { get; set; }

        /// <summary>
        /// Gets current enum value as a string
        /// </summary>
        string CurrentValueAsString { get; }

        /// <summary>
        /// Gets the current state of the attribute
        /// </summary>
        AttributeStateNotification State { get; }

        /// <summary>
        /// Gets the possible enum values and associated info
        /// </summary>
        ReadOnlyDictionary<TEnumType, IEnumValueInformation> SupportedEnumValueInformationPairs { get; }

        /// <summary>
        /// Gets whether the Enum Attribute can accept keyboard based input.
        /// </summary>
        bool AcceptsUserInput { get; }

        /// <summary>
        /// Update the current and supported values pairs in the enum attribute
        /// </summary>
        /// <param name="enumValueInformationPairs"></param>
        /// <param name="updatedValue"></param>
        void UpdateSupportedEnumValueInformationPairsAndValue(IDictionary<TEnumType, IEnumValueInformation> enumValueInformationPairs, TEnumType updatedValue);

        /// <summary>
        /// Update the supported values in enum attribute
        /// </summary>
        /// <param name="newSupportedEnumValuePairs"></param>
        void UpdateSupportedEnumValueInformationPairs(IDictionary<TEnumType, IEnumValueInformation> newSupportedEnumValuePairs);

        /// <summary>
        /// Update the supported value pairs and current value coherently
        /// </summary>
        /// <param name="enumValuePairs">Supported enum and value pairs</param>
        /// <param name="value">The enum value to be set</param>
        void UpdateSupportedEnumValuePairsAndValue(IDictionary<TEnumType, string> enumValuePairs, TEnumType value);

        /// <summary>
        /// Update the supported value pairs
        /// </summary>
        /// <param name="enumValues">new supported enum values</param>
        /// <param name="formatter">A delegate that return a string based on passed enumValue</param>
        void UpdateSupportedValues(IEnumerable<TEnumType> enumValues, Func<TEnumType, IEnumValueInformation> formatter);

        /// <summary>
        /// Update the supported value pairs and current value coherently
        /// </summary>
        /// <param name="enumValues">new supported enum values</param>
        /// <param name="formatter">A delegate that return a string based on passed enumValue</param>
        /// <param name="value">The enum value to be set</param>
        void UpdateSupportedValues(IEnumerable<TEnumType> enumValues, Func<TEnumType, IEnumValueInformation> formatter, TEnumType value);

        /// <summary>
        /// Calculate the coerced value, then update the enum attribute and notify the view model
        /// </summary>
        /// <param name="value">The value be set</param>
        void CoerceAndUpdateValue(TEnumType value);

        /// <summary>
        /// Coerced attribute value based on supported values and notify view model
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="values"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        TEnumType RoundToNearest<TValue>(IDictionary<TEnumType, TValue> values, TValue value) where TValue : struct, IComparable, IFormattable, IConvertible;

        /// <summary>
        /// Duplicate enum attribute
        /// </summary>
        IEnumAttribute<TEnumType> Duplicate();
    }

    /// <summary>
    /// For enum values that need some additional metadata when specifying a values available value, you can implement this interface.
    /// </summary>
    public interface IEnumValueInformation : IEquatable<IEnumValueInformation>, IComparable<IEnumValueInformation>
    {
        /// <summary>
        /// Returns the value as a string
        /// </summary>
        string ValueAsString { get; }

        /// <summary>
        /// Gets whether or not the enum value is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets whether the enum value is the default value.
        /// </summary>
        bool Default { get; }

        /// <summary>
        /// An image to display next to a enum description based on group.
        /// </summary>
        ImageSource Icon { get; }

        /// <summary>
        /// group for value.  Group "0" has no associated icon
        /// </summary>
        int Group { get; }

        /// <summary>
        /// When true, provides a method to programmatically hide an enum ValueInformation. 
        /// Must be set to the correct value when being sent to UpdateSupportedEnumValueInformation.
        /// </summary>
        /// <remarks>By default, enum values are not hidden.</remarks>
        bool Hidden { get; set; }

        /// <summary>
        /// Gets/Sets the current state of the value
        /// </summary>
        AttributeStateNotification State { get; set; }
    }
}
