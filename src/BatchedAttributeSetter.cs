using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Batch set attributes of a driver in a thread safe manner.
    /// </summary>
    public sealed class BatchedAttributeSetter : IDisposable
    {
        private readonly IList<AttributeSetterAction> _actions;
        private readonly IInstrumentMemento _instrumentMemento; 

        /// <summary>
        /// Instantiate the object with the instrument memento used for locking.
        /// </summary>
        /// <param name="instrumentMemento">Instrument memento that will be locked.</param>
        public BatchedAttributeSetter(IInstrumentMemento instrumentMemento)
        {
            _instrumentMemento = instrumentMemento;
            _actions = new List<AttributeSetterAction>();
        }

        /// <summary>
        /// Add a new value and attribute to the list.
        /// </summary>
        /// <typeparam name="TDataType">Value type.</typeparam>
        /// <param name="newValue">The new value that will be set.</param>
        /// <param name="attribute">The associated attribute.</param>
        /// <param name="canExecuteAction">Whether or not this attribute can execute its action (for
        /// example, if this attribute's behavior is block-scoped).</param>
        public void AddSetter<TDataType>(TDataType newValue, IAttribute attribute, bool canExecuteAction = true)
        {
            // The cast throws when the attribute is not an Attribute of TDataType, but only when
            // Dispose runs, not at this point.
            Action update = () => ((Attribute<TDataType>)attribute).CurrentValue = newValue;
            _actions.Add(new AttributeSetterAction(update, canExecuteAction));
        }

        /// <summary>
        /// Add a new value update action. Use this for updating non-attributes atomically along with attributes.
        /// </summary>
        /// <param name="updateAction">The action to execute (most likely an action to update a non-IAttribute property value).</param>
        /// <param name="canExecuteAction">Whether or not this action will be executed.</param>
        public void AddAction(Action updateAction, bool canExecuteAction = true)
        {
            _actions.Add(new AttributeSetterAction(updateAction, canExecuteAction));
        }

        /// <summary>
        /// Performs a driver query, adds the query result to the list, and returns the query result.
        /// </summary>
        /// <typeparam name="TDataType">Value type.</typeparam>
        /// <param name="queryFunc">Query function to execute.</param>
        /// <param name="resourceName">The resource name used by the driver.</param>
        /// <param name="attribute">The associated attribute.</param>
        /// <returns>The queried value.</returns>
        public TDataType QueryAndAddAction<TDataType>(Func<string, TDataType> queryFunc, string resourceName, IAttribute attribute)
        {
            // The query runs immediately and outside the memento lock; only the assignment of its
            // result is deferred.
            var queriedValue = queryFunc(resourceName);
            Action update = () => ((Attribute<TDataType>)attribute).CurrentValue = queriedValue;
            _actions.Add(new AttributeSetterAction(update, canExecuteAction: true/*query should never have conditions*/));
            return queriedValue;
        }

        /// <summary>
        /// Performs a driver query using an ISourceIdentificationInformation, adds the query result to the list, and returns the query result.
        /// </summary>
        /// <typeparam name="TDataType">Value type.</typeparam>
        /// <param name="queryFunc">Query function to execute.</param>
        /// <param name="sourceIdInfo">The ISourceIdentificationInformation implementation object, used by the driver.</param>
        /// <param name="attribute">The associated attribute.</param>
        /// <returns>The queried value.</returns>
        public TDataType QueryAndAddAction<TDataType>(Func<SourceIdentificationInformation, TDataType> queryFunc, SourceIdentificationInformation sourceIdInfo, IAttribute attribute)
        {
            var queriedValue = queryFunc(sourceIdInfo);
            Action update = () => ((Attribute<TDataType>)attribute).CurrentValue = queriedValue;
            _actions.Add(new AttributeSetterAction(update, canExecuteAction: true/*query should never have conditions*/));
            return queriedValue;
        }

        /// <summary>
        /// Sets all the attributes in the list to the new value and clears the list.
        /// </summary>
        public void Dispose()
        {
            // Actions run in the order they were added, inside a using block when Dispose is
            // reached. If one throws, later actions are skipped and the list is not cleared.
            Invoke();
            _actions.Clear();
        }

        private void Invoke()
        {
            // Calling Dispose twice is harmless because the list is empty after the first call.
            lock (_instrumentMemento)
            {
                // Lock on the memento (we want memento lock here, not the driver lock, because we need to lock a higher
                // level than the driver.
                // The idea is that the memento will expect all object changes to occur within an inviolable window.
                // The driver lock will need to be locked inside the memento lock.
                // In particular, this addresses occasional InvalidOperationException: Currently, the instrument is being closed: please wait for this transition to complete.
                // For example, apparently attempting to set attributes during a close/shutdown will throw an exception.
                // This can't be fixed at the dispatcher level (without a lot of work or tracking complex dependencies)
                // because, when we close an instrument, closing begins asynchronously on the UI thread. 
                // By locking here, we guarantee the called actions will occur within an uninterrupted block.
                foreach (var action in _actions.Where(action => action.CanExecuteAction))
                {
                    action.Action();
                }
            }
        }
    }
}
