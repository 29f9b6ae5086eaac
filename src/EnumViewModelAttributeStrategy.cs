using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Factory used to generate <see cref="IUpdateAction"/> objects for <see cref="IEnumAttributeBase"/>'s derived classes that use a value of the generic enum type.
  /// </summary>
  /// <typeparam name="TEnumType">The <see cref="System.Enum"/> type of value for attribute.</typeparam>
  public class EnumViewModelAttributeStrategy<TEnumType> : IEnumViewModelAttributeStrategy
  {
    #region Private Data Members
    /// <summary>
    /// The attribute owns the supported value map and current value; this strategy only reads them
    /// and never keeps its own copy.
    /// </summary>
    private readonly IEnumAttribute<TEnumType> _attribute;
    private readonly UpdateActionCreatorDelegate _updateAction;
    #endregion

    #region Methods
    /// <summary>
    /// Initializes a new instance of the <see cref="EnumViewModelAttributeStrategy&lt;TEnumType&gt;"/> class.
    /// </summary>
    /// <param name="attribute">Attribute used to represent attribute strategy's current attribute value.</param>
    /// <param name="updateAction">Update action necessary after changing attribute value.</param>
    public EnumViewModelAttributeStrategy(IEnumAttribute<TEnumType> attribute, UpdateActionCreatorDelegate updateAction)
    {
      // Neither argument is checked for null here; a null one fails only later, on the first
      // property read or update.
      _attribute = attribute;
      _updateAction = updateAction;
    }

    #region IEnumViewModelAttributeStrategy Properties
    /// <summary>
    /// Gets a human-readable representation of attribute's current value.
    /// </summary>
    /// <value>The <see cref="System.String"/> currently selected for this attribute value.</value>
    public string CurrentValueAsString => _attribute.CurrentValueAsString;

    /// <summary>
    /// The state of attribute based on its current value (e.g. is it normal, an error, an info, or a warning).
    /// </summary>
    /// <value>The normalized state of attribute.</value>
    public AttributeStateNotification State => _attribute.State;

    /// <summary>
    /// Gets a collection of valid Enum values for attribute.
    /// </summary>
    /// <value>The set of enum value information that composes the enum.</value>
    public IEnumerable<IEnumValueInformation> SupportedValuesAndInformation => new ObservableCollection<IEnumValueInformation>(_attribute.SupportedEnumValueInformationPairs.Values);
    #endregion

    #region IUpdateActionFactory Methods
    /// <summary>
    /// Creates an update action for attribute's new value along with a logic to perform after instrument driver updates its state.
    /// </summary>
    /// <param name="value">New value.</param>
    /// <param name="completion">Completion of update action.</param>
    /// <returns>The update action to run.</returns>
    public IUpdateAction CreateUpdateAction(object? value, System.Action? completion)
    {
      // LabVIEW returns array indices instead of string "values". The EnumAttribute class doesn't accept array indices as update values (the instrument framework requires
      // a string "value" to update an attribute), so convert the value back to the type expected by the attribute.
      KeyValuePair<TEnumType, IEnumValueInformation> validEnumValue = _attribute.SupportedEnumValueInformationPairs.FirstOrDefault(kvp =>
        string.Equals(value as string, kvp.Value.ValueAsString, System.StringComparison.OrdinalIgnoreCase));
      // A default pair means no supported value matched the input ignoring case, so the raw text
      // is passed on as given and the creator delegate must deal with it; a non-string input
      // becomes null there.
      if (validEnumValue.Equals(default(KeyValuePair<TEnumType, IEnumValueInformation>)))
      {
        return _updateAction(value as string, completion);
      }
      else
      {
        // A match passes the typed key, not the display string, so the update gets the exact enum
        // value even when the input differed in case.
        return _updateAction(validEnumValue.Key, completion);
      }
    }

    /// <summary>
    /// Creates an update action to restore the last cached good value if the current one is bad.
    /// </summary>
    /// <param name="completion">Completion of the update action.</param>
    /// <returns>The update action to run.</returns>
    public IUpdateAction CreateRestoreValueUpdateAction(System.Action? completion) => _attribute.CreateRestoreValueUpdateAction(completion);
    #endregion
    #endregion

    /// <summary>
    /// Delegate type used for invoking and providing gateway for <see cref="IUpdateAction"/> in order for consumers to provide how to update value of <see cref="IEnumAttributeBase"/>'s derived classes.
    /// </summary>
    /// <param name="newValue">The new value to set this attribute.</param>
    /// <param name="completion">Completion of the update action.</param>
    /// <returns>The update action for the given attribute.</returns>
    public delegate IUpdateAction UpdateActionCreatorDelegate(object? newValue, System.Action? completion);
  }
}
