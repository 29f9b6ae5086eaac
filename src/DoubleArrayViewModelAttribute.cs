using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a <see cref="ViewModelAttribute{T}"/> for double data.
    /// </summary>
    /// 
    /// <threadsafety static="public" instance="guarded">
    /// <para>
    /// Static members of this type are guaranteed to be thread safe.
    /// </para>
    /// <para>
    /// Instance members of this type are guaranteed to be thread safe.
    /// </para>
    /// </threadsafety>
    public sealed class DoubleArrayViewModelAttribute : BaseArrayViewModelAttribute<double>
    {
        //*************************
        // member variables
        //*************************
        private readonly IDoubleArrayAttribute _modelAttribute;

        //********************
        // con-/destructors
        //********************

        /// <summary> 
        /// Initializes a new instance of the <see cref="DoubleArrayViewModelAttribute"/> class. 
        /// </summary> 
        /// <param name="arrayAttribute">The model double array attribute.</param>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param> 
        /// <param name="parent">The parent.</param> 
        /// <param name="name">The name.</param> 
        /// <exception cref="ArgumentNullException">The passed <paramref name="arrayAttribute"/>, <paramref name="attributeUpdateStrategy"/>, or <paramref name="name"/> is null.</exception> 
        public DoubleArrayViewModelAttribute(IDoubleArrayAttribute arrayAttribute, IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name)  
            : base(attributeUpdateStrategy, (ArrayAttribute<double>)arrayAttribute, parent, name)
        {
            // The constructor argument is also passed to the base as an ArrayAttribute<double>, so
            // the same object is kept here through its interface for the range, unit and
            // formatting members the base type does not expose.
            _modelAttribute = arrayAttribute;
        }

        //**********************
        // public properties
        //**********************

        /// <summary>
        /// Gets the string representations of the values stored in the model attribute displayed 
        /// with the attribute's units.
        /// </summary>
        /// 
        /// <value>
        /// The string representations of the values stored in the model attribute displayed with the 
        /// attribute's units.
        /// </value>
        /// 
        /// <remarks>
        /// <para>
        /// The number of string representations is equal to the number of values stored in the model 
        /// attribute. The strings are equal to the values stored in the model attribute formatted 
        /// with the attribute's units.
        /// </para>
        /// </remarks>
        public override string[] FormattedValueWithUnits
        {
            get
            {
                // The strings come straight from the model, so their count always matches the
                // model's value count rather than any count cached in this view model.
                return _modelAttribute.FormattedValueWithUnits;
            }
        }

        /// <summary>
        /// Gets the value formatter of the model attribute.
        /// </summary>
        /// 
        /// <value>
        /// The value formatter of the model attribute.
        /// </value>
        /// 
        /// <remarks>
        /// <para>
        /// The value formatter is used to format values to strings.
        /// </para>
        /// </remarks>
        public override ValueFormatter ValueFormatter
        {
            get
            {
                // This cast assumes the model formatter is a ValueFormatter; any other formatter
                // type throws InvalidCastException here.
                return (ValueFormatter)_modelAttribute.ValueFormatter;
            }
        }

        /// <summary>
        /// Gets the units of the model attribute.
        /// </summary>
        /// 
        /// <value>
        /// The units of the model attribute.
        /// </value>
        public override IUnits Units
        {
            get
            {
                return _modelAttribute.Units;
            }
        }

        /// <summary>
        /// Gets the minimum value of the model attribute.
        /// </summary>
        /// 
        /// <value>
        /// The minimum value of the model attribute.
        /// </value>
        public double Minimum
        {
            get
            {
                return _modelAttribute.Minimum;
            }
        }

        /// <summary>
        /// Gets the interval of the model attribute.
        /// </summary>
        /// 
        /// <value>
        /// The interval of the model attribute.
        /// </value>
        public double Interval
        {
            get
            {
                return _modelAttribute.Interval;
            }
        }

        /// <summary>
        /// Gets the maximum value of the model attribute.
        /// </summary>
        /// 
        /// <value>
        /// The maximum value of the model attribute.
        /// </value>
        public double Maximum
        {
            get
            {
                return _modelAttribute.Maximum;
            }
        }

        /// <summary>
        /// Gets the base units of the <see cref="Units"/>.
        /// </summary>
        /// <value>
        /// The base units of the <see cref="Units"/>.
        /// </value>
        public string RawUnit
        {
            get
            {
                // Only the base unit text is exposed, so a metric prefix chosen for display never
                // reaches bindings on this property.
                return _modelAttribute.Units.BaseUnits;
            }
        }

        /// <summary>
        /// Gets the list of supported entry prefixes.
        /// </summary>
        /// <value>
        /// The list of supported entry prefixes.
        /// </value>
        /// <remarks>
        /// The list of supported entry prefixes.
        /// </remarks>
        public IEnumerable<MetricPrefix> SupportedEntryPrefixes
        {
            get
            {
                // Goes through the Units property rather than the model field, so an override of
                // Units changes the prefixes as well.
                return Units.SupportedEntryPrefixes;
            }
        }

        /// <summary>
        /// Gets the model attribute's values formatted with its units.
        /// </summary>
        /// 
        /// <param name="startIndex">Index to start the range of values to Format.</param>
        /// <param name="count">Number of model attribute values to format.</param>
        /// <returns>
        /// The string representations of the values stored in the model attribute, starting at the 
        /// given <paramref name="startIndex"/> and displayed with the attribute's units.
        /// </returns>
        /// 
        /// <remarks>
        /// <para>
        /// The number of string representations is equal to the given <paramref name="count"/>.
        /// The strings are equal to the values stored in the model attribute with indices in the
        /// given range formatted with the attribute's units.
        /// </para>
        /// </remarks>
        /// 
        /// <exception cref="ArgumentOutOfRangeException">
        /// The passed <paramref name="startIndex"/> is invalid.
        /// -or-
        /// The passed <paramref name="count"/> is invalid.
        /// </exception>
        /// <pivotal>This is not supported in the LabVIEW API.</pivotal>
        public override string[] GetFormattedValueWithUnitsForRange(int startIndex, int count)
        {
            // Range checking of startIndex and count is left entirely to the model attribute.
            return _modelAttribute.GetFormattedValuesWithUnitsForRange(startIndex, count);
        }

        //**********************************
        // protected and internal methods
        //**********************************

        /// <summary>
        /// Adds the properties of this view model attribute that are updated from the model.
        /// </summary>
        /// <param name="viewModelAttributeActionList">The list of actions to add to the view model.</param>
        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            //******************************
            // Update to set from Model
            //******************************
            viewModelAttributeActionList.Add(this, () => Minimum);
            // Range and format properties are registered before CurrentValue, so their refreshes
            // are queued ahead of the value that depends on them.
            viewModelAttributeActionList.Add(this, () => Maximum);
            viewModelAttributeActionList.Add(this, () => Interval);
            viewModelAttributeActionList.Add(this, () => RawUnit);
            viewModelAttributeActionList.Add(this, () => ValueFormatter);

            //******************************
            // Update to get from Model
            //******************************
            viewModelAttributeActionList.Add(this, () => CurrentValue);
            // The formatted strings are registered after CurrentValue so they are refreshed from
            // the same model state as the raw values.
            viewModelAttributeActionList.Add(this, () => FormattedValueWithUnits);
            // Entry prefixes can change through the units at run time, so they are refreshed with
            // the value rather than read once.
            viewModelAttributeActionList.Add(this, () => SupportedEntryPrefixes);
        }
    }
}
