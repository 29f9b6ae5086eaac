// Stand-in for NationalInstruments.SourceModel.ExportSymbolsAttribute of the host's source model.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.SourceModel
{
    /// <summary>
    /// Exports a <see cref="SymbolsExport"/> class for the symbols of a namespace.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportSymbolsAttribute : ExportAttribute
    {
        /// <summary>
        /// Exports the class for the symbols of the given namespace.
        /// </summary>
        public ExportSymbolsAttribute(string namespaceName)
            : base(typeof(SymbolsExport))
        {
        }
    }
}
