// Stand-in for NationalInstruments.SourceModel.DynamicPropertySymbol of the maker's source model: a plain stand-in.
using System.Xml.Linq;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Builds dynamic property symbols.
    /// </summary>
    public static class DynamicPropertySymbol
    {
        /// <summary>
        /// Starts a symbol of the name in the namespace.
        /// </summary>
        public static DynamicPropertySymbolBuilder<T> CreateBuilder<T>(string name, XNamespace xmlNamespace) =>
            new DynamicPropertySymbolBuilder<T>(xmlNamespace + name);
    }

    /// <summary>
    /// Names a property that system model content may carry, of type <typeparamref name="T"/>.
    /// </summary>
    public sealed class DynamicPropertySymbol<T>
    {
        internal DynamicPropertySymbol(XName name, bool isSemantic, bool isPersistent)
        {
            Name = name;
            IsSemantic = isSemantic;
            IsPersistent = isPersistent;
        }

        /// <summary>The qualified name of the property.</summary>
        public XName Name { get; }

        /// <summary>Whether a change of the value changes what the content means.</summary>
        public bool IsSemantic { get; }

        /// <summary>Whether the value is saved.</summary>
        public bool IsPersistent { get; }
    }

    /// <summary>
    /// Sets the options of a symbol before it is made.
    /// </summary>
    public sealed class DynamicPropertySymbolBuilder<T>
    {
        private readonly XName _name;
        private bool _isSemantic = true;
        private bool _isPersistent = true;

        internal DynamicPropertySymbolBuilder(XName name)
        {
            _name = name;
        }

        /// <summary>A change of the value does not change what the content means.</summary>
        public DynamicPropertySymbolBuilder<T> AsNonSemantic()
        {
            _isSemantic = false;
            return this;
        }

        /// <summary>The value is not saved.</summary>
        public DynamicPropertySymbolBuilder<T> AsNonPersistent()
        {
            _isPersistent = false;
            return this;
        }

        /// <summary>Makes the symbol.</summary>
        public DynamicPropertySymbol<T> ToSymbol() => new DynamicPropertySymbol<T>(_name, _isSemantic, _isPersistent);
    }
}
