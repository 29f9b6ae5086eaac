// Stand-in for the hardware events of the host's hardware discovery (NationalInstruments.SystemManagement).
using System;
using System.Collections.Generic;
using NationalInstruments.SourceModel;

namespace NationalInstruments.SystemManagement
{
    /// <summary>
    /// A change of discovered hardware.
    /// </summary>
    public abstract class HardwareEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the event of the hardware.
        /// </summary>
        protected HardwareEventArgs(ISystemModelContent hardware)
        {
            Hardware = hardware;
        }

        /// <summary>Gets the hardware.</summary>
        public ISystemModelContent Hardware { get; }
    }

    /// <summary>
    /// Hardware was found.
    /// </summary>
    public sealed class HardwareAddedEventArgs : HardwareEventArgs
    {
        /// <summary>Creates the event.</summary>
        public HardwareAddedEventArgs(ISystemModelContent hardware)
            : base(hardware)
        {
        }
    }

    /// <summary>
    /// Hardware went away, with the items under it.
    /// </summary>
    public sealed class HardwareRemovedEventArgs : HardwareEventArgs
    {
        /// <summary>Creates the event.</summary>
        public HardwareRemovedEventArgs(ISystemModelContent hardware, IReadOnlyList<ISystemModelContent> removedChildren)
            : base(hardware)
        {
            RemovedChildren = removedChildren;
        }

        /// <summary>Gets the items removed with the hardware.</summary>
        public IReadOnlyList<ISystemModelContent> RemovedChildren { get; }
    }

    /// <summary>
    /// Properties of hardware changed.
    /// </summary>
    public sealed class HardwareModifiedEventArgs : HardwareEventArgs
    {
        /// <summary>Creates the event.</summary>
        public HardwareModifiedEventArgs(ISystemModelContent hardware, IReadOnlyList<SymbolValueChange> changedSymbols, IReadOnlyList<SymbolValueChange> addedSymbols)
            : base(hardware)
        {
            ChangedSymbols = changedSymbols;
            AddedSymbols = addedSymbols;
        }

        /// <summary>Gets the properties whose values changed.</summary>
        public IReadOnlyList<SymbolValueChange> ChangedSymbols { get; }

        /// <summary>Gets the properties that were set for the first time.</summary>
        public IReadOnlyList<SymbolValueChange> AddedSymbols { get; }
    }

    /// <summary>
    /// A property's change: its symbol, and its values before and after.
    /// </summary>
    public sealed class SymbolValueChange
    {
        /// <summary>Creates the change.</summary>
        public SymbolValueChange(object symbol, object oldValue, object newValue)
        {
            Symbol = symbol;
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>Gets the symbol of the property.</summary>
        public object Symbol { get; }

        /// <summary>Gets the value before the change.</summary>
        public dynamic OldValue { get; }

        /// <summary>Gets the value after the change.</summary>
        public dynamic NewValue { get; }
    }

    /// <summary>
    /// The hardware changes that discovery made in one pass.
    /// </summary>
    public sealed class BatchHardwareUpdateEventArgs : EventArgs
    {
        /// <summary>Creates the event.</summary>
        public BatchHardwareUpdateEventArgs(IReadOnlyList<HardwareEventArgs> allUpdates)
        {
            AllUpdates = allUpdates;
        }

        /// <summary>Gets the changes, in order.</summary>
        public IReadOnlyList<HardwareEventArgs> AllUpdates { get; }
    }
}
