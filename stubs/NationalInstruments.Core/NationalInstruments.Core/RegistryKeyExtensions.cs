// Stand-in for the registry helpers of NationalInstruments.Core in the maker's core assembly.
using System.Collections.Generic;
using Microsoft.Win32;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Helpers on registry keys.
    /// </summary>
    public static class RegistryKeyExtensions
    {
        /// <summary>
        /// Gets the names of the key's subkeys.
        /// </summary>
        public static IEnumerable<string> NIGetSubKeyNames(this RegistryKey key)
        {
            return key.GetSubKeyNames();
        }
    }
}
