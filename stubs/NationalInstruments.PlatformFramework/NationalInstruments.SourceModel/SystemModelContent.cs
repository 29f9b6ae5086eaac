// Stand-in for the host's system model content: an element with a kind, a parent and a property bag of symbols, which tells its observers of each property change.
using System.Collections.Generic;
using System.Xml.Linq;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// An item of the system model whose properties are kept by symbol.
    /// </summary>
    public class SystemModelContent : Element, ISystemModelContent
    {
        private readonly Dictionary<XName, object> _values = new Dictionary<XName, object>();

        /// <summary>
        /// Creates an item with the given name and kind, under the given parent.
        /// </summary>
        public SystemModelContent(string name, object kind, ISystemModelContent parent = null)
        {
            Name = name;
            Kind = kind;
            Parent = parent;
        }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public object Kind { get; }

        /// <inheritdoc />
        public ISystemModelContent Parent { get; }

        /// <inheritdoc />
        public ISystemModelContentCurator Curator { get; set; }

        /// <summary>
        /// Sets the value of the property, and tells the observers in a transaction item with the old and new value.
        /// </summary>
        public void SetValue<T>(DynamicPropertySymbol<T> symbol, T value)
        {
            T oldValue;
            lock (_values)
            {
                oldValue = TryGetValue(symbol, out var stored) ? stored : symbol.DefaultValue;
                _values[symbol.Name] = value;
            }

            NotifyPropertyChanged(symbol.Name.ToString(), new DynamicPropertyTransactionItem(new SymbolValueChange(symbol, oldValue, value)));
        }

        /// <inheritdoc />
        public bool TryGetValue<T>(DynamicPropertySymbol<T> symbol, out T value)
        {
            lock (_values)
            {
                bool isSet = _values.TryGetValue(symbol.Name, out var stored);
                value = isSet ? (T)stored : default;
                return isSet;
            }
        }

        /// <inheritdoc />
        public override string ToString() => Name;
    }
}
