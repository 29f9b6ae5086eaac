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

        /// <summary>Invokes the action with its argument unless it is null.</summary>
        public static void InvokeIfNotNull<T>(this Action<T> action, T argument)
        {
            action?.Invoke(argument);
        }

        /// <summary>Invokes the action with its arguments unless it is null.</summary>
        public static void InvokeIfNotNull<T1, T2>(this Action<T1, T2> action, T1 argument1, T2 argument2)
        {
            action?.Invoke(argument1, argument2);
        }
    }
}
