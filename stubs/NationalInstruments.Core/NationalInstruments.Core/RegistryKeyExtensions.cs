// Stand-in for the registry key extensions of the maker's core assembly.
using Microsoft.Win32;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Registry key helpers.
    /// </summary>
    public static class RegistryKeyExtensions
    {
        /// <summary>The names of the subkeys of the key.</summary>
        public static string[] NIGetSubKeyNames(this RegistryKey key) => key.GetSubKeyNames();
    }
}
