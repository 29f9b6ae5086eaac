using System.ComponentModel.Composition;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Implements a shell window initializer that is used to initialize and finalize the UnifiedDeviceManager to provide supported device filtering.
    /// </summary>
    [Export(typeof(IShellWindowInitializer))]
    public sealed class UnifiedDeviceManagerFinalizer : IShellWindowInitializer
    {
        /// <summary>
        /// Counts open shell windows. Increments and decrements are not synchronised.
        /// </summary>
        private int _initializedShellWindows;

        void IShellWindowInitializer.InitializeShellWindow(DocumentEditSite editSite)
        {
            _initializedShellWindows++;
        }

        void IShellWindowInitializer.CleanUpInitializer(DocumentEditSite editSite)
        {
            _initializedShellWindows--;

            // Shared data is finalised only when the last window closes and a host is available to
            // resolve the manager.
            if (_initializedShellWindows == 0 && editSite?.Host != null)
            {
                editSite.Host.GetSharedExportedValue<UnifiedDeviceManager>().FinalizeData();
            }
        }
    }
}
