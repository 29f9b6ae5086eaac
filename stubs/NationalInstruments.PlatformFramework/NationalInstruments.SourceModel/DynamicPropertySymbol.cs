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
    /// Builds a <see cref="DynamicPropertySymbol{T}"/>.
    /// </summary>
    public sealed class DynamicPropertySymbolBuilder<T>
    {
        private readonly string _name;
        private readonly XNamespace _xmlNamespace;
        private bool _isSemantic = true;
        private bool _isPersistent = true;
        private bool _isSealed;
        private T _defaultValue;
        private PropertySerializer<T> _serializer;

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
            _isSemantic = false;
            return this;
        }

        /// <summary>
        /// Makes a property that is not saved.
        /// </summary>
        public DynamicPropertySymbolBuilder<T> AsNonPersistent()
        {
            _isPersistent = false;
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
            _serializer = serializer;
            return this;
        }

        /// <summary>
        /// Makes a property that other namespaces cannot redefine.
        /// </summary>
        public DynamicPropertySymbolBuilder<T> AsSealed()
        {
            _isSealed = true;
            return this;
        }

        /// <summary>
        /// Creates the symbol.
        /// </summary>
        public DynamicPropertySymbol<T> ToSymbol()
        {
            return new DynamicPropertySymbol<T>(_xmlNamespace + _name, _isSemantic, _isPersistent)
            {
                DefaultValue = _defaultValue,
                Serializer = _serializer,
                IsSealed = _isSealed
            };
        }
    }

    /// <summary>
    /// Names a dynamic property of type <typeparamref name="T"/>.
    /// </summary>
    public sealed class DynamicPropertySymbol<T>
    {
        internal DynamicPropertySymbol(XName name, bool isSemantic, bool isPersistent)
        {
            Name = name;
            IsSemantic = isSemantic;
            IsPersistent = isPersistent;
        }

        /// <summary>
        /// Gets the qualified name of the property.
        /// </summary>
        public XName Name { get; }

        /// <summary>
        /// Gets whether changes of the property change the meaning of the model.
        /// </summary>
        public bool IsSemantic { get; }

        /// <summary>
        /// Gets whether the property is saved.
        /// </summary>
        public bool IsPersistent { get; }

        /// <summary>
        /// Gets the value the property has when it is not set.
        /// </summary>
        public T DefaultValue { get; internal init; }

        /// <summary>
        /// Gets the serializer the value is saved with, or null.
        /// </summary>
        public PropertySerializer<T> Serializer { get; internal init; }

        /// <summary>
        /// Gets whether other namespaces cannot redefine the property.
        /// </summary>
        public bool IsSealed { get; internal init; }
    }
}
