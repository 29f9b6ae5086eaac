using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Utility class used to convert between a <see cref="string"/> representation of a enum and its <see cref="bool"/> representation.
  /// </summary>
  public sealed class EnumViewModelAttributeStrategyForBooleanAttribute : IEnumViewModelAttributeStrategy
  {
    #region Private Data Members
    /// <summary>
    /// The true and false display strings come from this attribute and are read fresh on every
    /// call, so a change to them is seen at once.
    /// </summary>
    private readonly IBooleanAttribute _attribute;
    /// <summary>
    /// When set, the true entry stays in the list but is shown disabled, so the user sees the
    /// choice and cannot pick it; the false entry is always enabled.
    /// </summary>
    private readonly bool _disableTrueValue;
    #endregion

    #region Properties
    /// <summary>
    /// Gets a human readable representation of attribute's current value.
    /// </summary>
    /// <value>The <see cref="string"/> currently selected for this attribute value.</value>
    public string CurrentValueAsString => _attribute.CurrentValueAsString;

    /// <summary>
    /// Gets a collection of valid Enum values for attribute.
    /// </summary>
    /// <value>The set of enum value information that composes the enum.</value>
    public IEnumerable<IEnumValueInformation> SupportedValuesAndInformation => new System.Collections.ObjectModel.ObservableCollection<IEnumValueInformation>()
    {
      new EnumValueInformation() { ValueAsString = _attribute.TrueValueAsString, Enabled = !_disableTrueValue },
      new EnumValueInformation() { ValueAsString = _attribute.FalseValueAsString, Enabled = true },
    };

    /// <summary>
    /// The allowed state the attribute.
    /// </summary>
    /// <value>The state of attribute.</value>
    public AttributeStateNotification State => AttributeStateNotification.Normal;
    #endregion

    #region Methods
    /// <summary>
    /// Initializes a new instance of the <see cref="EnumViewModelAttributeStrategyForBooleanAttribute"/> class.
    /// </summary>
    /// <param name="attribute">Attribute used to represent attribute strategy's current attribute value.</param>
    public EnumViewModelAttributeStrategyForBooleanAttribute(IBooleanAttribute attribute) : this(attribute, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumViewModelAttributeStrategyForBooleanAttribute"/> class.
    /// </summary>
    /// <param name="attribute">Attribute used to represent attribute strategy's current attribute value.</param>
    /// <param name="disableTrueValue">Whether or not attribute's <c>true</c> value should be disabled.</param>
    public EnumViewModelAttributeStrategyForBooleanAttribute(IBooleanAttribute attribute, bool disableTrueValue)
    {
      _attribute = attribute;
      _disableTrueValue = disableTrueValue;
    }
    #endregion

    #region IUpateActionFactory methods
    /// <summary>
    /// Creates an update action for attribute's new value along with a logic to perform after instrument driver updates its state.
    /// </summary>
    /// <param name="value">New value.</param>
    /// <param name="completion">Completion of the update action.</param>
    /// <returns>The update action to run.</returns>
    public IUpdateAction CreateUpdateAction(object? value, System.Action? completion)
    {
      bool boolValue;
      // Matching is exact and case-sensitive, unlike the enum strategy; only the attribute's own
      // true or false strings are accepted.
      if ((string?)value == this._attribute.TrueValueAsString)
      {
        boolValue = true;
      }
      else if ((string?)value == this._attribute.FalseValueAsString)
      {
        boolValue = false;
      }
      else
      {
        // Any other value, including null or a differently cased string, throws here instead of
        // making an update action.
        throw new System.NotSupportedException();
      }

      return _attribute.CreateUpdateAction(boolValue, completion);
    }

    /// <summary>
    /// Creates an update action to restore the last cached good value if the current one is bad.
    /// </summary>
    /// <param name="completion">Completion of the update action.</param>
    /// <returns>The update action to run.</returns>
    public IUpdateAction CreateRestoreValueUpdateAction(System.Action? completion) => _attribute.CreateRestoreValueUpdateAction(completion);
    #endregion
  }
}
