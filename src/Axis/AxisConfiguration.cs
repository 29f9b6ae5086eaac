using System;
using System.Collections.Generic;
using System.Windows.Controls;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Axis
{
   /// <summary>
   /// Defines axis configuration that is common to all axes regardless of the chart 
   /// type they are being used in.
   /// </summary>
   public abstract class AxisConfiguration : IAttributeSource
   {
      #region Constants

      /// <summary>
      /// Gets the maximum value that will be allowed for double attributes used in a chart,
      ///. 
      /// </summary>
      protected const double MaximumValue = double.MaxValue;

      /// <summary>
      /// Gets the minimum value that will be allowed for double attributes used in a chart,
      /// </summary>
      protected const double MinimumValue = double.MinValue;

      /// <summary>
      /// Gets the default number of digits used for axis configuration.
      /// </summary>
      protected const int DefaultNumberOfDigits = 6;

      /// <summary>
      /// Gets the default offset (6 decimal digits of precision) that is 
      /// added to the axis in the displayed unit prior to graphing my the graph control.
      /// </summary>
      protected const double DefaultOffset = 0;

      #endregion Constants

      #region Fields

      /// <summary>
      /// The model units that this axis configuration is converting from to display in this UI.
      /// </summary>
      protected readonly IUnits ValueFormatterUnits;

      #endregion Fields

      #region AxisConfiguration Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="AxisConfiguration" /> class.
      /// </summary>
      /// <param name="defaultOrientation">The default orientation of the axis.</param>
      /// <param name="units">The default units of the axis.</param>
      protected AxisConfiguration(Orientation defaultOrientation, Units units)
      {
         // Every attribute here reads and writes at any time and applies at once; the clone
         // constructor duplicates them instead of building them again.
         Label = AttributeFactory.CreateStringAttribute(
             AttributeAccessBehavior.AlwaysReadWrite,
             UpdateBehavior.UpdateImmediately,
             new HelpSource("AxisConfiguration.Label"),
             string.Empty);
         // Units are shown by their enum names without localization.
         Units = CreateUnlocalizedEnumAttribute("AxisConfiguration.Units", units);
         Orientation = CreateOrientationAttribute(defaultOrientation);
         // Always uses the base metric prefix; the offset formatter gets a duplicate of it, so the
         // two hold separate instances.
         ValueFormatterUnits = UnitsFactory.CreateMetricUnits(MetricPrefix.Base, units);
         // The offset may take any finite double and is shown with 6 significant digits plus a
         // metric prefix.
         Offset = AttributeFactory.CreateDoubleAttribute(
             AttributeAccessBehavior.AlwaysReadWrite,
             UpdateBehavior.UpdateImmediately,
             new HelpSource("AxisConfiguration.Offset"),
             MinimumValue,
             MaximumValue,
             DefaultOffset,
             NumericValueFormatterFactory.CreateSignificantDigitsDoubleValueFormatter(ValueFormatterUnits.Duplicate(), DefaultNumberOfDigits, MetricValueFormat.ValueWithPrefix));
         // Index zero is the first axis; the index has no units and any long value is accepted.
         ConfigurationIndex = AttributeFactory.CreateIntegerAttribute(
             AttributeAccessBehavior.AlwaysReadWrite,
             UpdateBehavior.UpdateImmediately,
             new HelpSource("AxisConfiguration.Index"),
             UnitsFactory.CreateMetricUnits(MetricPrefix.Base, InstrumentFramework.Units.None),
             long.MinValue,
             long.MaxValue,
             0);
         // The identifier is what IsEquivalent compares, so removal of a configuration depends on
         // it being unique per instrument.
         Identifier = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource("AxisConfiguration.Label"), string.Empty);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="AxisConfiguration"/> class.
      /// </summary>
      /// <param name="clone">The attribute source to clone.</param>
      protected AxisConfiguration(AxisConfiguration clone)
      {
         // Each attribute is duplicated so the clone can change independently; ValueFormatterUnits
         // is not set here and stays null in clones.
         Label = clone.Label.Duplicate();
         Units = clone.Units.Duplicate();
         Orientation = clone.Orientation.Duplicate();
         Offset = clone.Offset.Duplicate();
         ConfigurationIndex = clone.ConfigurationIndex.Duplicate();
         Identifier = clone.Identifier.Duplicate();
      }

      /// <summary>
      /// Gets the configuration index of the axis. An index of zero is the first axis and will 
      /// typically be displayed on the top of a chart, followed by progressively lower numbers 
      /// for each additional axis.
      /// </summary>
      public IIntegerAttribute ConfigurationIndex { get; }

      /// <summary>
      /// Gets the units for the axis.
      /// </summary>
      public IEnumAttribute<Units> Units { get; }

      /// <summary>
      /// Gets the name of the axis.
      /// </summary>
      public IStringAttribute Label { get; }

      /// <summary>
      /// Gets the offset to apply to data prior to graphing it. This will be the value
      /// of the center of the axis to display the zero defined by the configuration . For example:
      /// The value of Voltage configuration axis of 50 is displayed in SpectrumChartViewModel at 0
      /// </summary>
      public IDoubleAttribute Offset { get; }

      /// <summary>
      /// Gets a string to uniquely identify the configuration.
      /// </summary>
      public IStringAttribute Identifier { get; }

      /// <summary>
      /// Gets the orientation of the axis.
      /// </summary>
      public IEnumAttribute<Orientation> Orientation { get; }

      #endregion

      #region Methods

      /// <summary>
      /// Creates an instance of <see cref="AxisConfigurationViewModel"/> using the given 
      /// <see cref="AxisConfiguration"/>.
      /// </summary>
      /// <param name="axisConfiguration">The axis configuration used to create the regarded
      /// <see cref="AxisConfigurationViewModel"/>.</param>
      /// <param name="instrumentViewModel">The <see cref="IInstrumentViewModel"/> this axis 
      /// configuration is associated with.</param>
      /// <param name="chartInformation">The chart information.</param>
      /// <returns>An instance of an <see cref="AxisConfigurationViewModel"/>.</returns>
      public abstract AxisConfigurationViewModel CreateAxisConfigurationViewModel(AxisConfiguration axisConfiguration,
         IInstrumentViewModel instrumentViewModel, IChartInformation chartInformation);

      #region IAttributeSource Necessary Implementations

      /// <summary>
      /// Creates a deep copy of an in-memory object.
      /// </summary>
      /// <returns>The cloned attribute source</returns>
      public abstract IAttributeSource Clone();

      /// <summary>
      /// Gets the custom attributes, other than those common to all instances of 
      /// <see cref="AxisConfiguration"/>, that if changed cause the axis configuration 
      /// UI to reinitialize.
      /// </summary>
      /// <returns>A sequence of attributes.</returns>
      protected abstract IEnumerable<IAttribute> GetCustomAttributesCausingLayoutChange();

      /// <summary>
      /// Collects the custom attribute, other than those common to all 
      /// instances of <see cref="AxisConfiguration"/>, used in multi-threading.
      /// </summary>
      /// <returns>A sequence of attributes.</returns>
      protected abstract IEnumerable<IAttribute> CollectCustomSynchronizedAttributes();

      /// <summary>
      /// Reads or writes the <see cref="AxisConfiguration"/> object to a JSON container.
      /// </summary>
      /// <param name="lexicon">Lexicon for a particular derived class of AxisConfiguration.</param>
      /// <param name="container">JSON container to be read from or written to.</param>
      /// <param name="export"><see langword="true" /> if writing to the container.</param>
      protected abstract void ExchangeCustomConfiguration(IConfigurationLexicon lexicon, Newtonsoft.Json.Linq.JContainer container, bool export);

      #endregion IAttributeSource Necessary Implementations

      /// <summary>
      /// Implements the actions to perform when updating the units of the <see cref="Units"/> property.
      /// </summary>
      /// <param name="newUnits">The new units.</param>
      /// <param name="unitConverterDelegate">The unit converter delegate.</param>
      protected void UpdateToNewUnits(Units newUnits, UnitConverterDelegate unitConverterDelegate)
      {
         // The offset is converted to the new units with the converter argument before the units
         // value changes.
         Offset.CurrentValue = unitConverterDelegate(Units.CurrentValue, newUnits, Offset.CurrentValue);
         Units.CurrentValue = newUnits;
      }

      /// <summary>
      /// Default axis configuration's no-op unit converter.
      /// </summary>
      /// <param name="fromUnits">The from units.</param>
      /// <param name="toUnits">The to units.</param>
      /// <param name="value">The value.</param>
      /// <returns>No-op converted value.</returns>
      public static double NoopUnitConverter(Units fromUnits, Units toUnits, double value)
      {
         return value;
      }

      /// <summary>
      /// Reads or writes the <see cref="AxisConfiguration"/> object to a JSON container.
      /// </summary>
      /// <param name="lexicon">The lexicon for the container.</param>
      /// <param name="container">JSON container to be read from or written to.</param>
      /// <param name="export"><see langword="true" /> if writing to the container.</param>
      public void ExchangeConfiguration(IConfigurationLexicon lexicon, Newtonsoft.Json.Linq.JContainer container, bool export)
      {
         // The same order is used for reading and for writing; when importing, the custom settings
         // of a derived class are applied last.
         lexicon.ExchangeConfiguration(container, lexicon.AxisConfigurationIndex, ConfigurationIndex, export);
         lexicon.ExchangeConfiguration(container, lexicon.AxisUnits, Units, export);
         lexicon.ExchangeConfiguration(container, lexicon.AxisOrientation, Orientation, export);
         lexicon.ExchangeConfiguration(container, lexicon.AxisLabel, Label, export);
         lexicon.ExchangeConfiguration(container, lexicon.AxisOffset, Offset, export);
         lexicon.ExchangeConfiguration(container, lexicon.AxisIdentifier, Identifier, export);
         ExchangeCustomConfiguration(lexicon, container, export);
      }

      /// <summary>
      /// Returns a sequence of attributes that if changed would cause the axis 
      /// configuration control to reinitialize.
      /// </summary>
      /// <returns>A sequence of attributes.</returns>
      public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
      {
         return GetCustomAttributesCausingLayoutChange();
      }

      /// <summary>
      /// Returns a sequence of attributes for multi-threading.
      /// </summary>
      /// <returns>A sequence of attributes.</returns>
      public IEnumerable<IAttribute> CollectSynchronizedAttributes()
      {
         // The common attributes come first, followed by those supplied by the derived class.
         var attributes = new List<IAttribute>
         {
            ConfigurationIndex,
            Units,
            Orientation,
            Label,
            Offset,
            Identifier,
         };

         attributes.AddRange(CollectCustomSynchronizedAttributes());
         return attributes;
      }

      /// <summary>
      /// Returns a bool indicating whether or not the axis specification used to create the
      /// specified axis configuration.
      /// </summary>
      /// <param name="axisSpecification">The axis specification to check.</param>
      /// <returns>True is the axis specification is equivalent to the axis configuration.
      /// False is the axis specification would create a different configuration.</returns>
      public bool IsEquivalent(AxisSpecification axisSpecification)
      {
         // Only the identifier is compared; the index, label and units are ignored.
         return Identifier.CurrentValue == axisSpecification.Identifier;
      }

      /// <summary>
      /// Creates an enum attribute that will not localize the display string.
      /// </summary>
      /// <typeparam name="EnumType">Type of the enumeration.</typeparam>
      /// <param name="helpSource">The help source.</param>
      /// <param name="defaultValue">The default value.</param>
      /// <returns>An enum attribute with the specified information.</returns>
      protected static IEnumAttribute<EnumType> CreateUnlocalizedEnumAttribute<EnumType>(string helpSource, EnumType defaultValue)
      {
         // Every defined enum value gets its ToString text; enum values that share the same number
         // make Add throw a duplicate key error.
         var enumValues = (EnumType[])Enum.GetValues(typeof(EnumType));
         var enumStrings = new Dictionary<EnumType, string>();
         foreach (var enumValue in enumValues)
         {
            enumStrings.Add(enumValue, enumValue.ToString());
         }

         return AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource(helpSource), enumStrings, defaultValue);
      }

      /// <summary>
      /// Create an orientation attribute of the given default value.
      /// </summary>
      /// <param name="defaultOrientation">The default orientation for the enum.</param>
      /// <returns>The orientation enum attribute.</returns>
      private static IEnumAttribute<Orientation> CreateOrientationAttribute(Orientation defaultOrientation)
      {
         // The order of these pairs determines the order in which the vertical or horizontal axes will be displayed
         var orientationEnumAttribute = new Dictionary<Orientation, string>
            {
               {System.Windows.Controls.Orientation.Vertical, Strings.VerticalOrientation},
               {System.Windows.Controls.Orientation.Horizontal, Strings.HorizontalOrientation}
            };

         // The default orientation should be one of the two keys in the dictionary.
         return AttributeFactory.CreateEnumAttribute(
             AttributeAccessBehavior.AlwaysReadWrite, 
             UpdateBehavior.UpdateImmediately, 
             new HelpSource("AxisConfiguration.Orientation"), 
             orientationEnumAttribute, 
             defaultOrientation);
      }
      #endregion Methods
   }
}
