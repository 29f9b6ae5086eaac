using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// An item of a menu.
    /// </summary>
    public interface IMenuItem
    {
        /// <summary>
        /// The weight that places the item among the others, lowest first.
        /// </summary>
        double Group { get; }

        /// <summary>
        /// The items of the submenu this item opens, in order.
        /// </summary>
        IList<IMenuItem> Items { get; }
    }
}
