using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Builds a menu, its submenus opened and closed as groups.
    /// </summary>
    public sealed class MenuBuilder : IMenuBuilder
    {
        private readonly List<IMenuItem> _menuItems = new List<IMenuItem>();
        private readonly Stack<IMenuItem> _openGroups = new Stack<IMenuItem>();

        /// <summary>
        /// The items of the menu, in the order they were added.
        /// </summary>
        public IEnumerable<IMenuItem> MenuItems => _menuItems;

        /// <summary>
        /// Merges two menus into one, ordered by group; items of equal group keep their order, the first menu's first.
        /// </summary>
        public static IEnumerable<IMenuItem> MergeMenuLists(IEnumerable<IMenuItem> first, IEnumerable<IMenuItem> second)
        {
            return first.Concat(second).OrderBy(menuItem => menuItem.Group).ToList();
        }

        /// <inheritdoc />
        public void AddMenu(IMenuItem menuItem)
        {
            if (_openGroups.Count == 0)
            {
                _menuItems.Add(menuItem);
            }
            else
            {
                _openGroups.Peek().Items.Add(menuItem);
            }
        }

        /// <inheritdoc />
        public IDisposable AddMenuGroup(IMenuItem menuItem)
        {
            AddMenu(menuItem);
            _openGroups.Push(menuItem);
            return new BuilderScope(() => _openGroups.Pop());
        }
    }
}
