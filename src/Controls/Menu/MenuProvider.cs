using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Controls.Menu
{
    /// <summary>
    /// Gathers the items of an instrument's menu from its data providers.
    /// </summary>
    public sealed class MenuProvider : IMenuProvider
    {
        private readonly object _commandParameter;
        private readonly List<IDynamicMenuDataProvider> _menuDataProviders = new List<IDynamicMenuDataProvider>();

        /// <summary>
        /// Makes a menu provider whose providers are given the command parameter.
        /// </summary>
        public MenuProvider(object commandParameter)
        {
            _commandParameter = commandParameter;
        }

        /// <inheritdoc />
        public void AddMenuDataProvider(IDynamicMenuDataProvider menuDataProvider)
        {
            if (!_menuDataProviders.Contains(menuDataProvider))
            {
                _menuDataProviders.Add(menuDataProvider);
            }
        }

        /// <inheritdoc />
        public IEnumerable<IMenuItem> GetMenuItems() =>
            _menuDataProviders.SelectMany(provider => provider.CollectDynamicMenuItems(_commandParameter)).ToList();
    }
}
