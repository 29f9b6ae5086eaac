using NationalInstruments.InstrumentFramework.EventTracing;
namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Base class for instrument work item managers. Instrument work item managers are responsible
    /// for creating work items related to specific instrument operations (e.g. "initialize", "start",
    /// "execute"), cancellation, and dynamic configuration transition creation.
    /// </summary>
    /// <typeparam name="TMementoType">
    /// Type of the memento whose configuration data will be used for applying triggered configuration, data acquisition
    /// properties, and dynamic for partially dynamic configurations.
    /// </typeparam>
    /// <typeparam name="TDriverOperationsType">
    /// Type of the driver operation object responsible for the actual driver calls related to working
    /// with the hardware or simulating hardware actions.
    /// </typeparam>
    internal abstract class InstrumentWorkManager<TMementoType, TDriverOperationsType>
        where TMementoType : class, IInstrumentMemento
        where TDriverOperationsType : class, IDriverOperations
    {
        /// <summary>
        /// Both fields are stored as given with no null check; a null argument only fails later,
        /// when a work item is created or Cancel runs.
        /// </summary>
        private readonly InstrumentStateTransitionManager<TMementoType, TDriverOperationsType> _transitionManager;
        private readonly ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType>
            _triggeredInstrumentOperations;

        public InstrumentWorkManager(
            InstrumentStateTransitionManager<TMementoType, TDriverOperationsType> transitionManager,
            ITriggeredInstrumentOperations<TMementoType, TDriverOperationsType> triggeredInstrumentOperations)
        {
            _transitionManager = transitionManager;
            _triggeredInstrumentOperations = triggeredInstrumentOperations;
        }

        /// <summary>
        /// Creates a work item that will start the <see cref="ITriggeredInstrumentOperations"/> executing dynamic
        /// configuration changes.
        /// </summary>
        /// <param name="instrumentMemento">
        /// The instrument memento containing the configuration data.
        /// </param>
        /// <returns>A work item that will start dynamic configuration changes.</returns>
        public abstract WorkItem CreateStartWorkItem(TMementoType instrumentMemento);

        /// <summary>
        /// Creates a work item that will stop the <see cref="ITriggeredInstrumentOperations"/> from executing
        /// dynamic configuration changes.
        /// </summary>
        /// <returns>A work item that will stop dynamic configuration changes.</returns>
        public abstract WorkItem CreateStopWorkItem();

        /// <summary>
        /// Gets the <see cref="InstrumentStateTransitionManager"/> used to create dynamic configuration changes.
        /// </summary>
        protected InstrumentStateTransitionManager<TMementoType, TDriverOperationsType> TransitionManager
        {
            get { return _transitionManager; }
        }

        /// <summary>
        /// Creates work items that execute on the driver. The work items apply the next set of pending dynamic
        /// configuration changes.
        /// </summary>
        /// <returns>
        /// An ordered read-only list of the work items that execute on the driver for applying pending dynamic
        /// configuration changes.
        /// </returns>
        protected System.Collections.Generic.IReadOnlyList<WorkItem> CreateExecuteWorkItems()
        {
            // The same triggered operations object passed to the constructor is handed to the
            // transition manager, so execute work items and Cancel act on one instance.
            return TransitionManager.CreateExecuteWorkItems(_triggeredInstrumentOperations);
        }

        /// <summary>
        /// Cancels any remaining pending dynamic configuration in the 
        /// <see cref="InstrumentStateTransitionManager"/>.
        /// </summary>
        protected void Cancel()
        {
            // The event is logged before the call so the trace shows the cancel attempt even if
            // Cancel throws.
            InstrumentFrameworkEventSource.Log.InvokingInstrumentOperationsMethod<TMementoType, TDriverOperationsType>(
                _triggeredInstrumentOperations,
                nameof(_triggeredInstrumentOperations.Cancel));

            // Only the triggered operations are told to cancel; the transition manager is not
            // touched here, so any state it holds stays as it is.
            _triggeredInstrumentOperations.Cancel();
        }
    }
}
