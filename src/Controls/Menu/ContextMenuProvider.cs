using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Gathers the items of an instrument's context menu from its data providers.
    /// </summary>
    public sealed class ContextMenuProvider : IContextMenuProvider
    {
        private readonly object _commandParameter;
        private readonly List<IContextMenuDataProvider> _contextMenuDataProviders = new List<IContextMenuDataProvider>();

        /// <summary>
        /// Makes a context menu provider whose providers are given the command parameter.
        /// </summary>
        public ContextMenuProvider(object commandParameter)
        {
            _commandParameter = commandParameter;
        }

        /// <summary>
        /// Adds a provider of context menu items.
        /// </summary>
        public void AddContextMenuDataProvider(IContextMenuDataProvider contextMenuDataProvider)
        {
            if (!_contextMenuDataProviders.Contains(contextMenuDataProvider))
            {
                _contextMenuDataProviders.Add(contextMenuDataProvider);
            }
        }

        /// <inheritdoc />
        public IEnumerable<IMenuItem> GetContextMenuItems() =>
            _contextMenuDataProviders.SelectMany(provider => provider.CollectContextMenuItems(_commandParameter)).ToList();
    }
}
