using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Gives the items of an instrument's context menu.
    /// </summary>
    public interface IContextMenuDataProvider
    {
        /// <summary>
        /// Makes the context menu items.
        /// </summary>
        IEnumerable<IMenuItem> CollectContextMenuItems(object commandParameter);
    }
}
