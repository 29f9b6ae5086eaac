// Stand-in for NationalInstruments.SourceModel.DynamicPropertySymbol of the host's source model.
using System.Xml.Linq;
using NationalInstruments.SourceModel.Persistence;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Creates the symbols of dynamic properties.
    /// </summary>
    public static class DynamicPropertySymbol
    {
        /// <summary>
        /// Starts a symbol with the given name in the given namespace.
        /// </summary>
        public static DynamicPropertySymbolBuilder<T> CreateBuilder<T>(string name, XNamespace xmlNamespace)
        {
            return new DynamicPropertySymbolBuilder<T>(name, xmlNamespace);
        }
    }

    /// <summary>
    /// Builds a <see cref="DynamicPropertySymbol{T}"/>. It keeps the name and the default value; nothing here saves the
    /// model, so the semantic, persistence and sealing flags and the serializer are taken and not kept.
    /// </summary>
    public sealed class DynamicPropertySymbolBuilder<T>
    {
        private readonly string _name;
        private readonly XNamespace _xmlNamespace;
        private T _defaultValue;

        internal DynamicPropertySymbolBuilder(string name, XNamespace xmlNamespace)
        {
            _name = name;
            _xmlNamespace = xmlNamespace;
        }

        /// <summary>
        /// Makes a property whose changes do not change the meaning of the model.
        /// </summary>
        public DynamicPropertySymbolBuilder<T> AsNonSemantic()
        {
            return this;
        }

        /// <summary>
        /// Makes a property that is not saved.
        /// </summary>
        public DynamicPropertySymbolBuilder<T> AsNonPersistent()
        {
            return this;
        }

        /// <summary>
        /// Gives the property the value it has when it is not set.
        /// </summary>
        public DynamicPropertySymbolBuilder<T> WithDefaultValue(T defaultValue)
        {
            _defaultValue = defaultValue;
            return this;
        }

        /// <summary>
        /// Gives the property the serializer its value is saved with.
        /// </summary>
        public DynamicPropertySymbolBuilder<T> WithSerializer(PropertySerializer<T> serializer)
        {
            return this;
        }

        /// <summary>
        /// Makes a property that other namespaces cannot redefine.
        /// </summary>
        public DynamicPropertySymbolBuilder<T> AsSealed()
        {
            return this;
        }

        /// <summary>
        /// Creates the symbol.
        /// </summary>
        public DynamicPropertySymbol<T> ToSymbol()
        {
            return new DynamicPropertySymbol<T>(_xmlNamespace + _name, _defaultValue);
        }
    }

    /// <summary>
    /// Names a dynamic property of type <typeparamref name="T"/>.
    /// </summary>
    public sealed class DynamicPropertySymbol<T>
    {
        internal DynamicPropertySymbol(XName name, T defaultValue)
        {
            Name = name;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// Gets the qualified name of the property.
        /// </summary>
        public XName Name { get; }

        /// <summary>
        /// Gets the value the property has when it is not set.
        /// </summary>
        public T DefaultValue { get; }
    }
}
