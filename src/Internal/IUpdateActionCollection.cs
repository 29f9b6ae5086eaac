using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The update actions waiting to be applied to the instrument, in arrival order.
    /// </summary>
    internal interface IUpdateActionCollection : IEnumerable<IUpdateAction>
    {
        /// <summary>
        /// Gets the union of the update behaviors of the queued actions.
        /// </summary>
        UpdateBehavior UpdateBehaviorFlags { get; }

        /// <summary>
        /// Queues an action.
        /// </summary>
        void AddUpdateAction(IUpdateAction updateAction);

        /// <summary>
        /// Runs and removes every queued action; returns whether any ran.
        /// </summary>
        bool HandleUpdateActions();

        /// <summary>
        /// Runs and removes the queued actions when the predicate accepts all of them; returns whether they ran.
        /// </summary>
        bool HandleUpdateActions(Func<IUpdateAction, bool> predicate);

        /// <summary>
        /// Removes every queued action.
        /// </summary>
        void Clear();
    }
}
