using System.Collections.Generic;
using System.Windows.Input;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// A menu item, a submenu or a separator, as <see cref="MenuItemFactory"/> makes them.
    /// </summary>
    public sealed class MenuItem : IMenuItem
    {
        internal MenuItem(ICommand command, object commandParameter, object icon, string text, double group, bool isSeparator)
        {
            Command = command;
            CommandParameter = commandParameter;
            Icon = icon;
            Text = text;
            Group = group;
            IsSeparator = isSeparator;
        }

        /// <summary>
        /// The command the item runs; null for a submenu or a separator.
        /// </summary>
        public ICommand Command { get; }

        /// <summary>
        /// The parameter the command runs with.
        /// </summary>
        public object CommandParameter { get; }

        /// <summary>
        /// The icon shown beside the text, or null.
        /// </summary>
        public object Icon { get; }

        /// <summary>
        /// The text of the item.
        /// </summary>
        public string Text { get; }

        /// <inheritdoc />
        public double Group { get; }

        /// <summary>
        /// Whether the item is a separator.
        /// </summary>
        public bool IsSeparator { get; }

        /// <inheritdoc />
        public IList<IMenuItem> Items { get; } = new List<IMenuItem>();
    }
}
