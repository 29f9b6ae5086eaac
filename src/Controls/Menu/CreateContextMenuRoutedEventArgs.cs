using System.Windows;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Asks for the context menu of the visual the event started at.
    /// </summary>
    public class CreateContextMenuRoutedEventArgs : RoutedEventArgs
    {
    }
}
