// Stand-in for NationalInstruments.Core.BindingUtility of the maker's core assembly.
using System.Windows;
using System.Windows.Data;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Binds a property of an element to a path of its data context.
    /// </summary>
    public static class BindingUtility
    {
        /// <summary>
        /// Binds the property to the path, with the mode and, if given, the converter.
        /// </summary>
        public static BindingExpressionBase SetBinding(DependencyObject target, DependencyProperty property, string path, BindingMode mode, IValueConverter converter = null) =>
            BindingOperations.SetBinding(target, property, new Binding(path) { Mode = mode, Converter = converter });
    }
}
