/*
 * Holds the result of planning one state step: the state the instrument will be in once its work
 * items finish, plus those items, which the coordinator schedules before adopting NextState on
 * completion.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.EventTracing;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class InstrumentStateTransition
    {
        public InstrumentStateTransition(InstrumentState nextState, IReadOnlyList<WorkItem> transitionWorkItems)
        {
            this.NextState = nextState;
            this.WorkItems = transitionWorkItems;
        }

        public InstrumentState NextState { get; }

        public IReadOnlyList<WorkItem> WorkItems { get; }
    }
}
