// Stand-in for NationalInstruments.SourceModel.ISystemModelContent of the host's system model.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// An item of the host's system model, such as a discovered device.
    /// </summary>
    public interface ISystemModelContent
    {
        /// <summary>
        /// The name of the item.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the name the user gave the item.
        /// </summary>
        string AliasName => GetValue(DiscoverySymbols.HardwareAlias);

        /// <summary>
        /// Gets the value of the property, if it is set.
        /// </summary>
        bool TryGetValue<T>(DynamicPropertySymbol<T> symbol, out T value);

        /// <summary>
        /// Gets the item this one sits under, or null.
        /// </summary>
        ISystemModelContent Parent => null;

        /// <summary>
        /// Gets the kind of the item, such as a device or a chassis kind.
        /// </summary>
        object Kind => null;

        /// <summary>
        /// Gets the model that holds the item, or null.
        /// </summary>
        ISystemModelContentCurator Curator => null;

        /// <summary>
        /// Gets the items above this one, the nearest first.
        /// </summary>
        IEnumerable<ISystemModelContent> AncestorContent
        {
            get
            {
                for (var ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
                {
                    yield return ancestor;
                }
            }
        }

        /// <summary>
        /// Gets this item followed by the items above it.
        /// </summary>
        IEnumerable<ISystemModelContent> SelfAndAncestorContent => AncestorContent.Prepend(this);

        /// <summary>
        /// Gets whether the item is held by a model.
        /// </summary>
        bool IsRooted() => Curator != null;

        /// <summary>
        /// Gets whether the item is of the kind <typeparamref name="TKind"/>.
        /// </summary>
        bool IsKind<TKind>() => Kind is TKind;

        /// <summary>
        /// Gets whether the property is set.
        /// </summary>
        bool IsValueSet<T>(DynamicPropertySymbol<T> symbol) => TryGetValue(symbol, out _);

        /// <summary>
        /// Gets the value of the property, or the symbol's default value when it is not set.
        /// </summary>
        T GetValue<T>(DynamicPropertySymbol<T> symbol) => TryGetValue(symbol, out var value) ? value : symbol.DefaultValue;
    }
}
