using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Gives the items of an instrument's menu, made anew each time the menu opens.
    /// </summary>
    public interface IDynamicMenuDataProvider
    {
        /// <summary>
        /// Makes the menu items.
        /// </summary>
        IEnumerable<IMenuItem> CollectDynamicMenuItems(object commandParameter);
    }
}
