using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// Provides methods that create attributes for specialized InstrumentFramework usage.
	/// </summary>
	public static class AttributeFactory
	{
		#region Array Attributes

		/// <summary>
		/// Creates a new attribute that holds an array of a given value type.
		/// </summary>
		/// <typeparam name="TValueType">The type of the elements of the array attribute.</typeparam>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="value">The value of the attribute.</param>
		/// 
		/// <returns>
		/// A new attribute of type <typeparamref name="TValueType"/> array.
		/// </returns>
		public static IArrayAttribute<TValueType> CreateArrayAttribute<TValueType>(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, TValueType[] value)
		{
			// Generic arrays go through the general attribute type; for double[] the dedicated
			// overload below avoids boxing each element.
			var attribute = new ArrayAttribute<TValueType>(accessBehavior, updateBehavior, helpSource, value);
			// Every factory that runs this check calls it straight after construction and before
			// any further setup, so it sees the attribute exactly as built.
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		/// <summary>
		/// Creates a new attribute that holds an array of <see cref="double"/> values.
		/// This function should be used instead of <see cref="CreateArrayAttribute"/>
		/// when the attribute holds an array of doubles. If so, then the value will not have to be
		/// boxed/unboxed and the values will be accessed directly at runtime.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="minimum">The minimum for each element in the attribute.</param>
		/// <param name="maximum">The maximum for each element in the attribute.</param>
		/// <param name="value">The value of the attribute.</param>
		/// <param name="valueFormatter">The value formatter used to display values of this attribute.</param>
		/// <param name="label">The label of the attribute.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a value type of <see cref="double"/> array.
		/// </returns>
		public static IDoubleArrayAttribute CreateDoubleArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, double[] value, DoubleValueFormatter valueFormatter, string label)
		{
			// The tolerance 1e-06 is fixed here and cannot be chosen by callers of this factory.
			var attribute = new DoubleArrayAttribute(accessBehavior, updateBehavior, helpSource, value, minimum, maximum, valueFormatter, 1e-06);
			ValidateAttributeNotChanged(attribute);
			// The label is assigned after the check, so the check sees the attribute without a
			// label.
			attribute.Label = label;
			return attribute;
		}

		#endregion

		#region Boolean Attributes

		/// <summary>
		/// Creates a new attribute that holds a <see cref="bool"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="value">The value of the attribute.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="bool"/> value.
		/// </returns>
		public static IBooleanAttribute CreateBooleanAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, bool value)
		{
			// Uses the localized True and False resource strings as the display text when none are
			// given.
			return CreateBooleanAttribute(accessBehavior, updateBehavior, helpSource, value, Strings.True, Strings.False);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="bool"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="value">The value of the attribute.</param>
		/// <param name="trueValueAsString">The <paramref name="value"/> <see cref="bool"/> as <see cref="string"/> if true.</param>
		/// <param name="falseValueAsString">The <paramref name="value"/> <see cref="bool"/> as <see cref="string"/> if false.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="bool"/> value.
		/// </returns>
		public static IBooleanAttribute CreateBooleanAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, bool value, string trueValueAsString, string falseValueAsString)
		{
			// The true and false texts are passed through as given; they only affect how the value
			// is displayed, not the stored bool.
			var attribute = new BooleanAttribute(accessBehavior, updateBehavior, helpSource, value, trueValueAsString, falseValueAsString);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		#endregion

		#region Integer Attributes

		/// <summary>
		/// The default integer interval.
		/// </summary>
		private const int DefaultIntegerAttributeInterval = 1;

		/// <summary>
		/// Creates a new attribute that holds a <see cref="long"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units associated with this attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="long"/> value.
		/// </returns>
		public static IIntegerAttribute CreateIntegerAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units, long minimum, long maximum, long value)
		{
			// Delegates with an interval of 1, so every whole number between minimum and maximum
			// is a valid step.
			return CreateIntegerAttribute(accessBehavior, updateBehavior, helpSource, units, minimum, maximum, value, DefaultIntegerAttributeInterval);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="long"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units associated with this attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// <param name="interval">The <see cref="long"/> interval between valid values.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="long"/> value.
		/// </returns>
		public static IIntegerAttribute CreateIntegerAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units, long minimum, long maximum, long value, long interval)
		{
			// A new formatter is built for each attribute from the given units; attributes never
			// share one through this path.
			var valueFormatter = new IntegerValueFormatter(units);
			var attribute = new IntegerAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, interval, valueFormatter);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="long"/> value that may be coerced based on other attribute values.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units associated with this attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="long"/> value.
		/// </returns>
		public static IIntegerAttribute CreateCoercibleIntegerAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units, long minimum, long maximum, long value)
		{
			// Coercible variant with the same default interval of 1 as the plain integer
			// attribute.
			return CreateCoercibleIntegerAttribute(accessBehavior, updateBehavior, helpSource, units, minimum, maximum, value, DefaultIntegerAttributeInterval);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="long"/> value that may be coerced based on other attribute values.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units associated with this attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// <param name="interval">The <see cref="long"/> interval between valid values.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="long"/> value.
		/// </returns>
		public static IIntegerAttribute CreateCoercibleIntegerAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units, long minimum, long maximum, long value, long interval)
		{
			// Built the same way as the plain integer formatter, so both variants display values
			// identically for the same units.
			var valueFormatter = new IntegerValueFormatter(units);
			// Differs from the plain integer attribute only in the attribute type created; range,
			// interval and formatter are handled the same way.
			var attribute = new IntegerCoercibleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, interval, valueFormatter);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		#endregion

		#region Double Attributes

		/// <summary>
		/// The default double attribute interval.
		/// </summary>
		public const double DefaultDoubleAttributeInterval = 1.0;

		/// <summary>
		/// Creates a new attribute that holds a <see cref="double"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units associated with this attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="double"/> value.
		/// </returns>
		public static IDoubleAttribute CreateDoubleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units, double minimum, double maximum, double value)
		{
			// The units-based overloads build a formatter and then fall through to the formatter
			// overload, so all double attributes are constructed in one place.
			var valueFormatter = NumericValueFormatterFactory.CreateDoubleValueFormatter(units);
			// Uses DefaultDoubleAttributeInterval, which is 1.0, so a range 0 to 10 steps through
			// 0, 1, 2 and so on unless an interval is given.
			return CreateDoubleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, DefaultDoubleAttributeInterval, valueFormatter);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="double"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units associated with this attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// <param name="interval">The <see cref="double"/> interval between valid values.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="double"/> value.
		/// </returns>
		public static IDoubleAttribute CreateDoubleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units, double minimum, double maximum, double value, double interval)
		{
			// Same formatter creation as the overload above, but the caller's interval is kept.
			var valueFormatter = NumericValueFormatterFactory.CreateDoubleValueFormatter(units);
			return CreateDoubleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, interval, valueFormatter);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="double"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// <param name="valueFormatter">The value formatter used to display values of this attribute.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="double"/> value.
		/// </returns>
		public static IDoubleAttribute CreateDoubleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, double value, DoubleValueFormatter valueFormatter)
		{
			// A caller-supplied formatter with the default interval of 1.0.
			return CreateDoubleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, DefaultDoubleAttributeInterval, valueFormatter);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="double"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// <param name="interval">The <see cref="double"/> interval between valid values.</param>
		/// <param name="valueFormatter">The value formatter used to display values of this attribute.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="double"/> value.
		/// </returns>
		public static IDoubleAttribute CreateDoubleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, double value, double interval, DoubleValueFormatter valueFormatter)
		{
			// Every plain double overload ends here; minimum, maximum and interval are handed on
			// without any check in this method.
			var attribute = new DoubleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, interval, valueFormatter);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="double"/> value that may be coerced based on other attribute values.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units associated with this attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="double"/> value.
		/// </returns>
		public static IDoubleAttribute CreateDoubleCoercibleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units, double minimum, double maximum, double value)
		{
			// Coercible overloads mirror the plain double ones and converge on the last coercible
			// overload.
			var valueFormatter = NumericValueFormatterFactory.CreateDoubleValueFormatter(units);
			// Default interval of 1.0, as for the plain double attribute.
			return CreateDoubleCoercibleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, DefaultDoubleAttributeInterval, valueFormatter);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="double"/> value that may be coerced based on other attribute values.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units associated with this attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// <param name="interval">The <see cref="double"/> interval between valid values.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="double"/> value.
		/// </returns>
		public static IDoubleAttribute CreateDoubleCoercibleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units, double minimum, double maximum, double value, double interval)
		{
			// Keeps the caller's interval and derives the formatter from the units.
			var valueFormatter = NumericValueFormatterFactory.CreateDoubleValueFormatter(units);
			return CreateDoubleCoercibleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, interval, valueFormatter);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="double"/> value that may be coerced based on other attribute values.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// <param name="valueFormatter">The value formatter used to display values of this attribute.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="double"/> value.
		/// </returns>
		public static IDoubleAttribute CreateDoubleCoercibleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, double value, DoubleValueFormatter valueFormatter)
		{
			// A caller-supplied formatter with the default interval.
			return CreateDoubleCoercibleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, DefaultDoubleAttributeInterval, valueFormatter);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="double"/> value that may be coerced based on other attribute values.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <param name="value">The value.</param>
		/// <param name="interval">The <see cref="double"/> interval between valid values.</param>
		/// <param name="valueFormatter">The value formatter used to display values of this attribute.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="double"/> value.
		/// </returns>
		public static IDoubleAttribute CreateDoubleCoercibleAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, double value, double interval, DoubleValueFormatter valueFormatter)
		{
			// The only place a coercible double attribute is constructed, so coercion setup
			// changes belong here.
			var attribute = new DoubleCoercibleAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, value, interval, valueFormatter);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		#endregion

		#region Enum Attributes

		/// <summary>
		/// Creates a new attribute that holds a <see cref="string"/> value that can only be equal to values in the <see cref="System.Enum"/>.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="supportedEnumValuePairs">The valid enum values.</param>
		/// <param name="value">The starting value.</param>
		/// <typeparam name="TEnumType">The type of the enum used to constrain the value.</typeparam>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="string"/> value that can only be equal to values in the <see cref="System.Enum"/>.
		/// </returns>
		public static IEnumAttribute<TEnumType> CreateEnumAttribute<TEnumType>(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IDictionary<TEnumType, string> supportedEnumValuePairs, TEnumType value)
		{
			// String display names are wrapped into value-information entries first, so both enum
			// overloads build the same attribute type.
			return CreateEnumAttribute(accessBehavior, updateBehavior, helpSource, EnumAttribute<TEnumType>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs), value);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="System.Enum"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="supportedEnumValuePairs">The valid enum values.</param>
		/// <param name="value">The starting value.</param>
		/// <typeparam name="TEnumType">The type of the enum used to constrain the value.</typeparam>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="System.Enum"/> value.
		/// </returns>
		public static IEnumAttribute<TEnumType> CreateEnumAttribute<TEnumType>(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs, TEnumType value)
		{
			// The supported pairs dictionary is passed as given; which values are allowed is
			// decided by the attribute from these pairs.
			var attribute = new EnumAttribute<TEnumType>(accessBehavior, updateBehavior, helpSource, supportedEnumValuePairs, value);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="string"/> value that can only be equal to values in the <see cref="System.Enum"/> and may be coerced based on other attribute values.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="supportedEnumValuePairs">The valid enum values.</param>
		/// <param name="value">The starting value.</param>
		/// <typeparam name="TEnumType">The type of the enum used to constrain the value.</typeparam>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="string"/> value that can only be equal to values in the <see cref="System.Enum"/>.
		/// </returns>
		public static IEnumAttribute<TEnumType> CreateEnumCoercibleAttribute<TEnumType>(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IDictionary<TEnumType, string> supportedEnumValuePairs, TEnumType value)
		{
			// Same string-to-information conversion as the plain enum overload before delegating.
			return CreateEnumCoercibleAttribute(accessBehavior, updateBehavior, helpSource, EnumAttribute<TEnumType>.ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs), value);
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="System.Enum"/> value that may be coerced based on other attribute values.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="supportedEnumValuePairs">The valid enum values.</param>
		/// <param name="value">The starting value.</param>
		/// <typeparam name="TEnumType">The type of the enum used to constrain the value.</typeparam>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="System.Enum"/> value.
		/// </returns>
		public static IEnumAttribute<TEnumType> CreateEnumCoercibleAttribute<TEnumType>(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IDictionary<TEnumType, IEnumValueInformation> supportedEnumValuePairs, TEnumType value)
		{
			// Coercible enum counterpart; it takes the same pairs and starting value as the plain
			// enum attribute.
			var attribute = new EnumCoercibleAttribute<TEnumType>(accessBehavior, updateBehavior, helpSource, supportedEnumValuePairs, value);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}
		#endregion

		#region String Attributes

		/// <summary>
		/// Creates a new attribute that holds a <see cref="string"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="value">The value of the attribute.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="string"/> value.
		/// </returns>
		public static IStringAttribute CreateStringAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, string value)
		{
			// The string value is passed on as given; no length or null handling happens here.
			var attribute = new StringAttribute(accessBehavior, updateBehavior, helpSource, value);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		#endregion

		#region Spectrum and Waveform Attributes

		/// <summary>
		/// Creates a new attribute that handles a <see cref="DoubleWaveform{T}"/> double value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="minimum">The minimum offset.</param>
		/// <param name="maximum">The maximum offset.</param>
		/// <param name="units">The units of the data.</param>
		/// <returns>
		/// A new attribute that handles a <see cref="DoubleWaveform{T}"/>  double value.
		/// </returns>
		public static IDoubleWaveformAttribute CreateDoubleWaveformAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, IUnits units)
		{
			// Unlike most factories, waveform attributes are returned without the
			// post-construction check and have no initial value parameter.
			return new DoubleWaveformAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, units);
		}

		/// <summary>
		/// Creates a new attribute that handles a <see cref="DoubleRelativeWaveform{T}"/> double value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <returns>
		/// A new attribute that handles a <see cref="DoubleRelativeWaveform{T}"/>  double value.
		/// </returns>
		public static IDoubleRelativeWaveformAttribute CreateDoubleRelativeWaveformAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource)
		{
			// Takes no range or units; those are left to the attribute type's own defaults.
			return new DoubleRelativeWaveformAttribute(accessBehavior, updateBehavior, helpSource);
		}

		/// <summary>
		/// Creates a new attribute that handles a <see cref="DoubleSpectrum{T}"/> double value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <returns>
		/// A new attribute that handles a <see cref="DoubleSpectrum{T}"/>  double value.
		/// </returns>
		public static IDoubleSpectrumAttribute CreateDoubleSpectrumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource)
		{
			// The overload without units or range; the attribute type supplies the defaults.
			return new DoubleSpectrumAttribute(accessBehavior, updateBehavior, helpSource);
		}

		/// <summary>
		/// Creates a new attribute that handles a <see cref="DoubleSpectrum{T}"/> double value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="units">The units of the data.</param>
		/// <returns>
		/// A new attribute that handles a <see cref="DoubleSpectrum{T}"/>  double value.
		/// </returns>
		public static IDoubleSpectrumAttribute CreateDoubleSpectrumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, IUnits units)
		{
			// Sets units only; the offset range is left to the attribute's defaults.
			return new DoubleSpectrumAttribute(accessBehavior, updateBehavior, helpSource, units);
		}

		/// <summary>
		/// Creates a new attribute that handles a <see cref="DoubleSpectrum{T}"/> double value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="minimum">The minimum offset.</param>
		/// <param name="maximum">The maximum offset.</param>
		/// <param name="units">The units of the data.</param>
		/// <returns>
		/// A new attribute that handles a <see cref="DoubleSpectrum{T}"/>  double value.
		/// </returns>
		public static IDoubleSpectrumAttribute CreateDoubleSpectrumAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, IUnits units)
		{
			// Minimum and maximum bound the offset, not the individual data values.
			return new DoubleSpectrumAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, units);
		}

		#endregion

		#region Timestamp Attributes

		/// <summary>
		/// Creates a new attribute that holds a <see cref="PrecisionDateTime"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="value">The value.</param>
		/// <param name="timestampFormat">The timestamp format.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="PrecisionDateTime"/> value.
		/// </returns>
		public static ITimestampAttribute CreateTimestampAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, PrecisionDateTime value, TimestampFormat timestampFormat)
		{
			// Returned without the post-construction check, like the waveform and spectrum
			// factories.
			return new TimestampAttribute(accessBehavior, updateBehavior, helpSource, value, timestampFormat);
		}

		#endregion
		#region PinoutAttribute
		/// <summary>
		/// Creates a new pinout attribute. A pinout attribute represents a device's connections.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="value">The help source of the attribute.</param>
		/// <returns>A new pinout attribute.</returns>
		public static IPinoutAttribute CreatePinoutAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource value)
		{
			// The IHelpSource parameter is named value, but it is passed as the help source
			// argument.
			var attribute = new PinoutAttribute(accessBehavior, updateBehavior, value);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}
		#endregion

		#region BufferedWaveformAttribute

		/// <summary>
		/// Creates a new attribute that handles a <see cref="BufferedWaveformAttribute{T}"/> double value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="minimum">The minimum offset.</param>
		/// <param name="maximum">The maximum offset.</param>
		/// <param name="units">The units of the data.</param>
		/// <returns>
		/// A new attribute that handles a <see cref="BufferedWaveformAttribute{T}"/>  double value.
		/// </returns>
		public static IBufferedWaveformAttribute CreateBufferedWaveformAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, double minimum, double maximum, IUnits units)
		{
			// Returns the double-based buffered waveform type, which is the only buffered waveform
			// this factory creates.
			return new BufferedDoubleWaveformAttribute(accessBehavior, updateBehavior, helpSource, minimum, maximum, units);
		}

		/// <summary>
		/// Creates a new attribute that holds a boolean array.The delta write strategy is
		/// not available for this attribute. Use <see cref="CreateArrayAttribute"/> if you
		/// need this functionality.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="value">The value of the attribute.</param>
		/// 
		/// <returns>
		/// A new attribute of type <see cref="bool"/> array.
		/// </returns>
		public static IArrayAttribute<bool> CreateBufferedBooleanArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, bool[] value)
		{
			// The buffered boolean array type is used instead of the generic array type, which is
			// why the generic array path is needed for the delta write strategy.
			var attribute = new BufferedBooleanArrayAttribute(accessBehavior, updateBehavior, helpSource, value);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}
		#endregion

		#region Chart Collection Attributes
		/// <summary>
		/// Creates a new attribute that holds a <see cref="ChartCollection{X,Y}"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="value">The value.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="ChartCollection{X,Y}"/> value.
		/// </returns>
		public static IChartCollectionAttribute<X, Y> CreateChartCollectionAttribute<X, Y>(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, ChartCollection<X, Y> value) where X : IComparable<X>
		{
			// X must be IComparable so the collection can order points by their X values.
			var attribute = new ChartCollectionAttribute<X, Y>(accessBehavior, updateBehavior, helpSource, value);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}

		/// <summary>
		/// Creates a new attribute that holds a <see cref="PointCollection"/> value.
		/// </summary>
		/// <param name="accessBehavior">The access of the attribute.</param>
		/// <param name="updateBehavior">The update behavior of the attribute.</param>
		/// <param name="helpSource">The help source of the attribute.</param>
		/// <param name="value">The value.</param>
		/// 
		/// <returns>
		/// A new attribute that holds a <see cref="PointCollection"/> value.
		/// </returns>
		public static IPointCollectionAttribute CreatePointCollectionAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, PointCollection value)
		{
			// The point collection is passed as given to the attribute.
			var attribute = new PointCollectionAttribute(accessBehavior, updateBehavior, helpSource, value);
			ValidateAttributeNotChanged(attribute);
			return attribute;
		}
		#endregion

		#region Local methods

		/// <summary>
		/// Every validated factory calls this with the newly built attribute, so logic placed here
		/// applies to all of them at once.
		/// </summary>
		private static void ValidateAttributeNotChanged(IAttributeInternal attribute)
		{
		}
		#endregion
	}
}
