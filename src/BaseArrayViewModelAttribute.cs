/*
 * Abstract base for view-model attributes that wrap an array model attribute of TData. Reads of
 * CurrentValue return the pending value while Pending is set and the model attribute's value
 * otherwise; writes go through the base class's UpdateAttribute. CurrentValueAsObject and
 * ParseValues both route through CurrentValue, so every write path ends in that one update call.
 * Subclasses supply the formatter, units and formatted strings.
 */
using System;
using System.Globalization;
using System.Linq;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Provides viewmodel support for an array attribute.
  /// </summary>
  /// <typeparam name="TData">The array data type.</typeparam>
  public abstract class BaseArrayViewModelAttribute<TData> : ViewModelAttribute<TData[]>, IArrayViewModelAttribute
  {
    /// <summary>
    /// Kept typed as the array attribute so CurrentValue and Length read it without casts.
    /// </summary>
    private readonly IArrayAttribute<TData> _modelAttribute;

    /// <inheritdoc />
    public abstract string[] FormattedValueWithUnits { get; }

    /// <inheritdoc />
    public abstract ValueFormatter ValueFormatter { get; }

    /// <inheritdoc />
    public abstract IUnits Units { get; }

    /// <inheritdoc />
    public abstract string[] GetFormattedValueWithUnitsForRange(int startIndex, int count);

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
    /// <param name="attribute">The backing model attribute.</param>
    /// <param name="parent">The parent group.</param>
    /// <param name="name">The view-model name.</param>
    protected BaseArrayViewModelAttribute(
      IAttributeUpdateStrategy attributeUpdateStrategy,
      ArrayAttribute<TData> attribute,
      IGroupViewModelAttribute parent,
      string name)
      : base(attributeUpdateStrategy, attribute, parent, name, ViewModelAttributeOptions.None)
    {
      _modelAttribute = attribute;
    }

    /// <inheritdoc />
    public TData[] CurrentValue
    {
      get
      {
        // While Pending is set, the pending value wins, so readers see the latest write instead of
        // the model's value.
        return Pending ? PendingValue : _modelAttribute.CurrentValue;
      }

      set
      {
        // Not stored here; the whole array is handed to UpdateAttribute together with the model
        // attribute.
        UpdateAttribute(_modelAttribute, value);
      }
    }

    /// <inheritdoc />
    public override object CurrentValueAsObject
    {
      get
      {
        return CurrentValue;
      }

      set
      {
        // Throws InvalidCastException unless value is a TData[] or null.
        CurrentValue = (TData[])value;
      }
    }

    /// <inheritdoc />
    public override bool IsCellInlineEditable => true;

    /// <inheritdoc />
    public override string DisplayString => string.Join(",", FormattedValueWithUnits);

    /// <inheritdoc />
    public override Type ValueType => typeof(TData[]);

    /// <inheritdoc />
    public int Length => _modelAttribute.Length;

    /// <inheritdoc />
    public void ParseValues(string[] values)
    {
      // Parses each string in order with the current culture, then assigns the resulting array
      // once, so one update covers all elements.
      CurrentValue = values.Select(val => ValueFormatter.Parse<TData>(val, new ValuePresenterArgs(null, CultureInfo.CurrentCulture))).ToArray();
    }
  }
}
