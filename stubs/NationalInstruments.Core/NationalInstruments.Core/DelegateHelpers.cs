// Stand-in for NationalInstruments.Core.DelegateHelpers of the maker's core assembly.
using System;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Delegate helpers.
    /// </summary>
    public static class DelegateHelpers
    {
        /// <summary>Invokes the action unless it is null.</summary>
        public static void InvokeIfNotNull(Action action)
        {
            action?.Invoke();
        }
    }
}
