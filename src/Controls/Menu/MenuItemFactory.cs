using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Makes the items of menus.
    /// </summary>
    public static class MenuItemFactory
    {
        /// <summary>
        /// Makes an item that runs the command.
        /// </summary>
        public static IMenuItem CreateMenuItem(ICommand command, string text, double group)
        {
            return new MenuItem(command, null, null, text, group, false);
        }

        /// <summary>
        /// Makes an item that runs the command with the parameter.
        /// </summary>
        public static IMenuItem CreateMenuItem(ICommand command, string text, double group, object commandParameter)
        {
            return new MenuItem(command, commandParameter, null, text, group, false);
        }

        /// <summary>
        /// Makes an item with an icon that runs the command.
        /// </summary>
        public static IMenuItem CreateMenuItem(ICommand command, object icon, string text, double group)
        {
            return new MenuItem(command, null, icon, text, group, false);
        }

        /// <summary>
        /// Makes an item that opens a submenu.
        /// </summary>
        public static IMenuItem CreateMenuItem(string text, double group)
        {
            return new MenuItem(null, null, null, text, group, false);
        }

        /// <summary>
        /// Makes an item with an icon that opens a submenu.
        /// </summary>
        public static IMenuItem CreateMenuItem(object icon, string text, double group)
        {
            return new MenuItem(null, null, icon, text, group, false);
        }

        /// <summary>
        /// Makes a separator.
        /// </summary>
        public static IMenuItem CreateSeparator(double group)
        {
            return new MenuItem(null, null, null, string.Empty, group, true);
        }
    }
}
