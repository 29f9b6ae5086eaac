using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides a source for an attribute command invocation from <see cref="IInstrumentPanels.TierTwoHost"/>.
    /// </summary>
    public sealed class InstrumentPanelsAuxiliaryTierTwoCommandSource
    {
        /// <summary>
        /// Instantiate an <see cref="InstrumentPanelsAuxiliaryTierTwoCommandSource"/> instance.
        /// </summary>
        /// <param name="commandSourceForInvocation">The <see cref="ICommandSource"/> to invoke.</param>
        /// <param name="tierTwoIdentifier">The identifier of the tier two host to open.</param>
        /// <param name="tierTwoItemIdentifier">The identifier of the tier two host item to select.</param>
        public InstrumentPanelsAuxiliaryTierTwoCommandSource(ICommandSource commandSourceForInvocation, string tierTwoIdentifier, string tierTwoItemIdentifier)
        {
            // Values are fixed at construction; the private setters are never called elsewhere in
            // this class.
            CommandSourceForInvocation = commandSourceForInvocation;
            TierTwoIdentifier = tierTwoIdentifier;
            TierTwoItemIdentifier = tierTwoItemIdentifier;
        }

        /// <summary>
        /// Gets the <see cref="ICommandSource"/> to invoke.
        /// </summary>
        public ICommandSource CommandSourceForInvocation { get; private set; }

        /// <summary>
        /// Gets the identifier of the tier two host to open.
        /// </summary>
        public string TierTwoIdentifier { get; private set; }

        /// <summary>
        /// Gets the identifier of the tier two host item to select.
        /// </summary>
        public string TierTwoItemIdentifier { get; private set; }
    }
}
