using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Gives the items of an instrument's menu, gathered from its data providers.
    /// </summary>
    public interface IMenuProvider
    {
        /// <summary>
        /// Adds a provider of menu items.
        /// </summary>
        void AddMenuDataProvider(IDynamicMenuDataProvider menuDataProvider);

        /// <summary>
        /// The items of the menu, from each provider in the order they were added.
        /// </summary>
        IEnumerable<IMenuItem> GetMenuItems();
    }
}
