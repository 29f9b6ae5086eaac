using System;
using NationalInstruments;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An <see cref="IBooleanViewModelAttributeStrategy"/> which handles
    /// <see cref="IBooleanAttribute"/>.
    /// </summary>
    public class BooleanViewModelAttributeStrategy : IBooleanViewModelAttributeStrategy, IUpdateActionFactory
    {
        #region delegates

        /// <summary>
        /// Supplied by the owner so that building the instrument update stays outside this
        /// strategy; completion is handed on unchanged.
        /// </summary>
        public delegate IUpdateAction UpdateActionCreatorDelegate(object newValue, Action completion);

        #endregion

        #region fields

        private readonly IBooleanAttribute _attribute;
        private readonly UpdateActionCreatorDelegate _updateActionCreator;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanViewModelAttributeStrategy"/> class.
        /// </summary>
        /// <param name="attribute">The boolean attribute.</param>
        /// <param name="updateActionCreator">Creates an action used to update the attribute.</param>
        public BooleanViewModelAttributeStrategy(IBooleanAttribute attribute, UpdateActionCreatorDelegate updateActionCreator)
        {
            // Neither argument is checked for null here; a null attribute or creator fails at
            // first use instead.
            _attribute = attribute;
            _updateActionCreator = updateActionCreator;
        }

        /// <summary>
        /// Gets or sets the current value of the attribute as a generic object.
        /// </summary>
        public object CurrentValueAsObject
        {
            get
            {
                // When the attribute is unavailable the getter reports false instead of reading
                // the attribute, so bindings always receive a bool.
                return _attribute.Available ? _attribute.CurrentValue : false;
            }
            set
            {
                // The cast throws InvalidCastException for null or any non-bool value, so callers
                // must pass a boxed bool.
                _attribute.CurrentValue = (bool)value;
            }
        }

        /// <summary>
        /// Gets the update action, which is used to update the value in an instrument.
        /// </summary>
        /// <param name="value">A new value to attempt to set.</param>
        /// <param name="completion">A delegate which is called when the action has finished.</param>
        /// <returns>The instance of the update action required to update this attribute.</returns>
        public IUpdateAction CreateUpdateAction(object value, Action completion)
        {
            // The value is passed through untyped; the creator delegate supplied at construction
            // decides how to interpret it.
            return _updateActionCreator(value, completion);
        }

        /// <summary>
        /// Gets an instance of an update action that can be used to undo any update to this attribute.
        /// </summary>
        /// <returns>An instance of an update action that is responsible for restoring the previous value of this property.</returns>
        public IUpdateAction CreateRestoreValueUpdateAction(Action completion)
        {
            // Restoring is delegated to the attribute itself, so this strategy keeps no copy of a
            // previous value.
            return _attribute.CreateRestoreValueUpdateAction(completion);
        }

        /// <summary>
        /// Gets the current value of the attribute as a <see cref="string"/>.
        /// </summary>
        public string CurrentValueAsString
        {
            get { return _attribute.CurrentValueAsString; }
        }

        /// <summary>
        /// Gets the string to display for a <see langword="true"/> value.
        /// </summary>
        public string TrueValueAsString
        {
            get { return _attribute.TrueValueAsString; }
        }

        /// <summary>
        /// Gets the string to display for a <see langword="false"/> value.
        /// </summary>
        public string FalseValueAsString
        {
            get { return _attribute.FalseValueAsString; }
        }
    }
}
