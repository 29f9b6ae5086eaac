/*
 * Keeps, for each attribute, a list of callbacks and runs them either for every attribute or only
 * for attributes in a given changed set. Most callbacks are built from property names and call
 * NotifyPropertyChanged with those names. The single-name overloads skip registration entirely
 * when NotifyPropertyChanged is null, so it must be set before names are added. Actions can also
 * be merged in from a ViewModelAttributeActionList, keeping their attribute keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal class ModelAttributeActionList : IModelAttributeActionList
    {
        /// <summary>
        /// Actions per attribute run in registration order, and the keys are matched by IAttribute
        /// equality.
        /// </summary>
        private readonly IDictionary<IAttribute, IList<Action>> _actionsForAttribute =
            new Dictionary<IAttribute, IList<Action>>();

        /// <summary> Used for default implementations of AddMany. </summary>
        public NotifyPropertyChangedDelegate NotifyPropertyChanged { get; set; }

        /// <inheritdoc />
        public void NotifyAllAttributeObservers()
        {
            foreach (var actions in _actionsForAttribute.Values)
                foreach (var action in actions)
                    action();
        }

        /// <inheritdoc />
        public void NotifyChangedAttributeObservers(IReadOnlyCollection<IAttribute> changedAttributes)
        {
            // Calls Contains once for each registered attribute; the cost depends on the
            // collection type passed in.
            foreach (var kvp in _actionsForAttribute)
                if (changedAttributes.Contains(kvp.Key))
                    foreach (var action in kvp.Value)
                        action();
        }

        /// <inheritdoc />
        public void Add(IAttribute attribute, Action action)
        {
            // A null attribute drops the action silently.
            if (attribute == null)
                return;
            IList<Action> actions;
            if (!_actionsForAttribute.TryGetValue(attribute, out actions))
            {
                actions = new List<Action>();
                _actionsForAttribute[attribute] = actions;
            }
            actions.Add(action);
        }

        /// <inheritdoc />
        public void Add(IViewModelAttributeActionList attributeActionList)
        {
            // The cast happens before the null check. A null argument casts to null and adds
            // nothing, and any other implementation type throws InvalidCastException.
            var notification = (ViewModelAttributeActionList)attributeActionList;
            if (attributeActionList != null)
                foreach (var kvp in notification._actionsForAttribute)
                    foreach (var action in kvp.Value)
                        Add(kvp.Key, action);
        }

        /// <inheritdoc />
        public void Add<T>(IAttribute attribute, Expression<Func<T>> expression)
        {
            // The body must be a plain member access; () => CurrentValue yields "CurrentValue".
            // Any other body shape fails the cast.
            var memberExpression = (MemberExpression)expression.Body;
            var propertyName = memberExpression.Member.Name;
            Add(attribute, propertyName);
        }

        /// <inheritdoc />
        public void AddMany(IAttribute attribute, params string[] propertyNames)
        {
            // NotifyPropertyChanged is read when the action runs, not when it is registered, so it
            // must be set by then. The names are raised in array order.
            Add(attribute, () =>
            {
                foreach (var propertyName in propertyNames)
                    NotifyPropertyChanged(propertyName);
            });
        }

        /// <inheritdoc />
        public void Remove(IAttribute attribute)
        {
            // Drops every action registered for the attribute at once.
            _actionsForAttribute.Remove(attribute);
        }

        /// <inheritdoc />
        public void Clear()
        {
            _actionsForAttribute.Clear();
        }

        /// <summary>
        /// When NotifyPropertyChanged is null, nothing is registered, so this name is never raised
        /// even if the delegate is set later.
        /// </summary>
        private void Add(IAttribute attribute, string propertyName)
        {
            if (NotifyPropertyChanged != null)
                Add(attribute, () => NotifyPropertyChanged(propertyName));
        }
    }
}
