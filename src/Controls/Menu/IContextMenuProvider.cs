using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Gives the items that every context menu of an instrument shows.
    /// </summary>
    public interface IContextMenuProvider
    {
        /// <summary>
        /// The items of the instrument's context menu.
        /// </summary>
        IEnumerable<IMenuItem> GetContextMenuItems();

        /// <summary>
        /// Adds a provider of context menu items.
        /// </summary>
        void AddContextMenuDataProvider(IContextMenuDataProvider contextMenuDataProvider);
    }
}
