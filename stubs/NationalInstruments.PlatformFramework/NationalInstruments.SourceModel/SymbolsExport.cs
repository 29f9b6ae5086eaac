// Stand-in for NationalInstruments.SourceModel.SymbolsExport and ExportSymbolsAttribute of the maker's source model: plain stand-ins.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// A class that holds the symbols of one namespace and is exported to the host.
    /// </summary>
    public abstract class SymbolsExport
    {
    }

    /// <summary>
    /// Exports a <see cref="SymbolsExport"/> for the namespace.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportSymbolsAttribute : ExportAttribute
    {
        /// <summary>Exports the symbols of the namespace.</summary>
        public ExportSymbolsAttribute(string namespaceName)
            : base(typeof(SymbolsExport))
        {
            NamespaceName = namespaceName;
        }

        /// <summary>The namespace of the symbols.</summary>
        public string NamespaceName { get; }
    }
}
