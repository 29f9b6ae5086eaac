namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the behavior for creating view model specific boolean attributes.
    /// </summary>
    public interface IBooleanViewModelAttributeFactory
    {
        /// <summary>
        /// Creates a new <see cref="IBooleanViewModelAttribute"/> with the specified update strategy.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <returns>The boolean attribute view model.</returns>
        IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);

        /// <summary>
        /// Creates a new <see cref="IBooleanViewModelAttribute"/> with the specified update strategy, parent group attribute,
        /// name and control type.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The group view model attribute that is the parent of the attribute created by this.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="controlType">The boolean control type associated with the new attribute.</param>
        /// <returns>The boolean attribute view model.</returns>
        IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, BooleanControlType controlType);

        /// <summary>
        /// Creates a new <see cref="IBooleanViewModelAttribute"/> with the specified update strategy, parent group attribute,
        /// name, control type and option provider.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The group view model attribute that is the parent of the attribute created by this.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="controlType">The string control type associated with the new attribute.</param>
        /// <param name="viewModelAttributeOptions"><see cref="ViewModelAttributeOptions"/> controls the inclusion of "Add to Watch Panel" and "Save Last Value" menu items.</param>
        /// <returns>The boolean attribute view model.</returns>
        IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, BooleanControlType controlType, ViewModelAttributeOptions viewModelAttributeOptions);

        /// <summary>
        /// Creates a new <see cref="IBooleanViewModelAttribute"/> with the specified update strategy, parent group attribute,
        /// name, control type and boolean attribute strategy.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The group view model attribute that is the parent of the attribute created by this.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="controlType">The string control type associated with the new attribute.</param>
        /// <param name="strategy">The boolean attribute handling strategy associated with the new attribute.</param>
        /// <returns>The boolean attribute view model.</returns>
        IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, BooleanControlType controlType, IBooleanViewModelAttributeStrategy strategy);

        /// <summary>
        /// Creates a new <see cref="IBooleanViewModelAttribute"/> with the specified update strategy, parent group attribute,
        /// name, control type, boolean attribute strategy and option provider.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The group view model attribute that is the parent of the attribute created by this.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="controlType">The string control type associated with the new attribute.</param>
        /// <param name="strategy">The boolean attribute handling strategy associated with the new attribute.</param>
        /// <param name="viewModelAttributeOptions"><see cref="ViewModelAttributeOptions"/> controls the inclusion of "Add to Watch Panel" and "Save Last Value" menu items.</param>
        /// <returns>The boolean attribute view model.</returns>
        IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, BooleanControlType controlType, IBooleanViewModelAttributeStrategy strategy, ViewModelAttributeOptions viewModelAttributeOptions);

        /// <summary>
        /// Creates a new read only <see cref="IBooleanViewModelAttribute"/> with the specified update strategy.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <returns>The boolean attribute view model.</returns>
        IBooleanViewModelAttribute CreateReadOnlyBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy);

        /// <summary>
        /// Creates a new read only <see cref="IBooleanViewModelAttribute"/> with the specified update strategy, parent group attribute,
        /// name and exchange callback.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The group view model attribute that is the parent of the attribute created by this.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <returns>The boolean attribute view model.</returns>
        IBooleanViewModelAttribute CreateReadOnlyBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name);

        /// <summary>
        /// Creates a new read only <see cref="IBooleanViewModelAttribute"/> with the specified update strategy, parent group attribute,
        /// name, control type and option provider.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The group view model attribute that is the parent of the attribute created by this.</param>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="viewModelAttributeOptions"><see cref="ViewModelAttributeOptions"/> controls the inclusion of "Add to Watch Panel" and "Save Last Value" menu items.</param>
        /// <returns>The boolean attribute view model.</returns>
        IBooleanViewModelAttribute CreateReadOnlyBooleanViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, ViewModelAttributeOptions viewModelAttributeOptions);
    }
}
