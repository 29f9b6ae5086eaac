using System.Collections.Generic;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The view model of the channel selector dialog, as its view calls it: it follows the devices, and gives the
    /// view its grouping, its commands and the result.
    /// </summary>
    internal interface IChannelSelectorViewModel : IDeviceDiscoveryObserver
    {
        /// <summary>
        /// Gets the property the device and module list is grouped by, or null or empty for no grouping.
        /// </summary>
        string GetGroupDescription();

        /// <summary>
        /// Gets the commands that check all and check none of the displayed channels, in that order.
        /// </summary>
        IEnumerable<RelayCommandEx> GetRelevantPhysicalChannelsCommands();

        /// <summary>
        /// Gets the key bindings of the channel commands.
        /// </summary>
        IEnumerable<KeyBinding> GetRelevantKeyBindings();

        /// <summary>
        /// Selects the device and the channel in use when the view has loaded.
        /// </summary>
        void OnViewLoaded();

        /// <summary>
        /// Takes the checked channels as the dialog's result.
        /// </summary>
        /// <returns>True if the dialog can close with the result.</returns>
        bool SetResult();
    }
}
