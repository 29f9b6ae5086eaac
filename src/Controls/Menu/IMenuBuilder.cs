using System;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Builds a menu item by item.
    /// </summary>
    public interface IMenuBuilder
    {
        /// <summary>
        /// Adds the item to the menu, or to the submenu of the open group.
        /// </summary>
        void AddMenu(IMenuItem menuItem);

        /// <summary>
        /// Adds the item and opens its submenu: the items added until the result is disposed go into it.
        /// </summary>
        IDisposable AddMenuGroup(IMenuItem menuItem);
    }
}
