using NationalInstruments.Controls;
using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for Double view model attribute factory
    /// </summary>
    public interface IDoubleViewModelAttributeFactory
    {
        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute using the supplied strategy, where the other view model attribute properties are defaulted.
        /// </summary>
        IDoubleViewModelAttribute CreateDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, NumericTextBoxInteractionModes interactionModes);

        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute using the supplied parameters.
        /// </summary>
        IDoubleViewModelAttribute CreateDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, NumericTextBoxInteractionModes interactionModes, ViewModelAttributeOptions viewModelAttributeOptions);

        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute of the default type using the supplied strategy.
        /// </summary>
        IDoubleViewModelAttribute CreateDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);

        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute in read-only mode using the supplied parameters.
        /// </summary>
        IDoubleViewModelAttribute CreateReadOnlyDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name);

        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute in read-only mode using the supplied parameters.
        /// </summary>
        IDoubleViewModelAttribute CreateReadOnlyDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeOptions viewModelAttributeOptions);

        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute in read-only mode using the supplied parameters.
        /// </summary>
        IDoubleViewModelAttribute CreateReadOnlyDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);

        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute in Read-Only mode using the supplied parameters.
        /// </summary>
        IDoubleViewModelAttribute CreateFastReadOnlyDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name);

        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute in Read-Only mode using the supplied parameters.
        /// </summary>
        IDoubleViewModelAttribute CreateFastReadOnlyDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeOptions viewModelAttributeOptions);
    
        /// <summary>
        /// Creates a new instance of the IDoubleViewModelAttribute with a coercing function.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The parent group attribute.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="interactionModes">The supported interaction modes.</param>
        /// <param name="viewModelAttributeOptions">The view model attribute options.</param>
        /// <param name="coercingFunction">A function called to coerce the value of the attribute.</param>
        IDoubleViewModelAttribute CreateCoercibleDoubleViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, NumericTextBoxInteractionModes interactionModes, ViewModelAttributeOptions viewModelAttributeOptions, Func<double, double> coercingFunction);
    }
}
