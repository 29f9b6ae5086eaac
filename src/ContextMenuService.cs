using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Controls.Menu;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Builds the context menu of the visuals it is attached to.
    /// </summary>
    public sealed class ContextMenuService
    {
        private readonly Func<CreateContextMenuRoutedEventArgs, IEnumerable<IMenuItem>> _createContextMenu;

        /// <summary>
        /// Builds each context menu with the function.
        /// </summary>
        public ContextMenuService(Func<CreateContextMenuRoutedEventArgs, IEnumerable<IMenuItem>> createContextMenu)
        {
            _createContextMenu = createContextMenu;
        }

        /// <summary>
        /// The items of the context menu asked for.
        /// </summary>
        public IEnumerable<IMenuItem> CreateContextMenu(CreateContextMenuRoutedEventArgs args) => _createContextMenu(args);
    }
}
