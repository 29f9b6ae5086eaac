using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Option to change how instrument configurations are updated on an instance of an instrument
    /// </summary>
    public sealed class UpdateAction : IUpdateAction
    {
        /// <summary>
        /// Constructs an instance of <see cref="UpdateAction"/>
        /// </summary>
        /// <param name="action">The action to use for updating the instrument configuration</param>
        /// <param name="updateBehavior">The behavior defining how to update the instrument configuration</param>
        public UpdateAction(Action action, UpdateBehavior updateBehavior) : this(action, null, updateBehavior) { }

        /// <summary>
        /// Constructs an instance of <see cref="UpdateAction"/>
        /// </summary>
        /// <param name="mainAction">The action to take, usually for updating the instrument configuration</param>
        /// <param name="completion">The action to take after <paramref name="mainAction"/> completes</param>
        /// <param name="updateBehavior">The behavior defining how to update the instrument configuration</param>
        public UpdateAction(Action mainAction, Action completion, UpdateBehavior updateBehavior)
        {
            // Without a completion the main action is stored as given, so no extra closure is
            // allocated.
            if (completion == null)
            {
                Action = mainAction;
            }
            else
            {
                // The completion runs only if mainAction returns; an exception from mainAction
                // skips it.
                Action = () => { mainAction(); completion(); };
            }
            UpdateBehavior = updateBehavior;
        }

        /// <summary>
        /// Gets the update action
        /// </summary>
        public Action Action { get; private set; }

        /// <summary>
        /// Gets the behavior to use when updating the instrument
        /// </summary>
        public UpdateBehavior UpdateBehavior { get; private set; }
    }
}
