using System;
using Microsoft.Win32;
using NationalInstruments.Core;
using System.ComponentModel.Composition;
using System.Security.Principal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Reads the Windows registry. If an exception is thrown for any reason, the methods in this class will return default values.
    /// </summary>
    [Export(typeof(IRegistry))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WindowsRegistry : IRegistry
    {
        /// <intheritdoc />
        public bool TryReadStringValue(RegistryHive hive, RegistryView view, string keyPath, string valueName, out string result)
        {
            // result is set before the try block so the out value is defined even when an
            // exception is swallowed.
            result = null;
            try
            {
                using (var registryBase = RegistryKey.OpenBaseKey(hive, view))
                using (var key = registryBase.OpenSubKey(keyPath))
                {
                    // A missing key gives null through ?., and a value that is not a string, such
                    // as a DWORD, also gives null, so both report false.
                    result = key?.GetValue(valueName) as string;
                }
            }
            catch (Exception ex) when (ExceptionHelper.ShouldExceptionBeCaught(ex))
            {
                // Just swallow the exception
            }
            // A string value that exists but is empty still returns true; only a missing,
            // non-string or failed read returns false.
            return result != null;
        }
    }
}
