using System.Windows;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Asks for the context menu of the visual the event started at.
    /// </summary>
    public class CreateContextMenuRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Gets or sets where the pointer was when the menu was asked for.
        /// </summary>
        public PlatformPointerPosition Position { get; set; }
    }
}
