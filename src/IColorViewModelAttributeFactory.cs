namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface represents the factory methods to create sting view model attributes from IAttribute obtained from custom attribute panel provider.
    /// </summary>
    public interface IColorViewModelAttributeFactory
    {
        /// <summary>
        /// Creates a new <see cref="IColorViewModelAttribute" />.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The parent group view model attribute.</param>
        /// <param name="name"> Specify the name for this attribute. If the parent is not null, this will be used as the
        /// label in the UI. Use this parameter to specify a localized string.</param>
        /// <param name="customColors">A list of colors for the custom color list.</param>
        /// <param name="customColorsTitle">The custom color list title.</param>
        /// <param name="colorBoxText">Text placed alongside the color box.</param>
        /// <param name="liveUpdate">
        /// Set to false to only push changes when focus moves away from attribute control.
        /// Set to true to push changes as the user edits the text.
        /// </param>
        /// <param name="participatesInMultiSelect">
        /// Required. Indicates whether this attribute view model is included when multiple attributes are selected.
        /// </param>
        /// <returns>The created attribute view model.</returns>
        IColorViewModelAttribute CreateColorViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, IEnumerable<string> customColors, string customColorsTitle, string colorBoxText, bool liveUpdate = false, bool participatesInMultiSelect = true);

        /// <summary>
        /// Creates a new <see cref="IColorViewModelAttribute" />.
        /// </summary>
        /// <param name="attributeUpdateStrategy">The attribute update strategy.</param>
        /// <param name="parent">The parent group view model attribute.</param>
        /// <param name="name"> Specify the name for this attribute. If the parent is not null, this will be used as the
        /// label in the UI. Use this parameter to specify a localized string.</param>
        /// <param name="customColors">A list of colors for the custom color list.</param>
        /// <param name="customColorsTitle">The custom color list title.</param>
        /// <param name="colorBoxText">Text placed alongside the color box.</param>
        /// <param name="liveUpdate">
        /// Set to false to only push changes when focus moves away from attribute control.
        /// Set to true to push changes as the user edits the text.
        /// </param>
        /// <param name="participatesInMultiSelect">
        /// </param>
        /// <param name="viewModelAttributeOptions"><see cref="ViewModelAttributeOptions"/> controls the inclusion of "Add to Watch Panel" and "Save Last Value" menu items.</param>
        /// <returns>The created attribute view model.</returns>
        IColorViewModelAttribute CreateColorViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, IEnumerable<string> customColors, string customColorsTitle, string colorBoxText, bool liveUpdate, bool participatesInMultiSelect, ViewModelAttributeOptions viewModelAttributeOptions);

        /// <summary>
        /// Creates a new <see cref="IColorViewModelAttribute" />.
        /// </summary>
        /// <param name="attributeUpdateStrategy">>The attribute update strategy.</param>
        /// <param name="parent">Most attributes are required to be inside a group.</param>
        /// <param name="name"> Label for the color control label.</param>
        /// <param name="colorBoxText">Text placed alongside the color box.</param>
        /// <param name="liveUpdate">
        /// Set to false to only push changes when focus moves away from attribute control.
        /// Set to true to push changes as the user edits the text.
        /// </param>
        /// <param name="participatesInMultiSelect">
        /// Required. Indicates whether this attribute view model is included when multiple attributes are selected.
        /// </param>
        /// <returns>The created attribute view model.</returns>
        IColorViewModelAttribute CreateReadOnlyColorViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, string colorBoxText, bool liveUpdate = false, bool participatesInMultiSelect = true);

        /// <summary>
        /// Creates a new <see cref="IColorViewModelAttribute" />.
        /// </summary>
        /// <param name="attributeUpdateStrategy">>The attribute update strategy.</param>
        /// <param name="parent">Most attributes are required to be inside a group.</param>
        /// <param name="name"> Label for the color control label.</param>
        /// <param name="colorBoxText">Text placed alongside the color box.</param>
        /// <param name="liveUpdate">
        /// Set to false to only push changes when focus moves away from attribute control.
        /// Set to true to push changes as the user edits the text.
        /// </param>
        /// <param name="participatesInMultiSelect">
        /// </param>
        /// <param name="viewModelAttributeOptions"><see cref="ViewModelAttributeOptions"/> controls the inclusion of "Add to Watch Panel" and "Save Last Value" menu items.</param>
        /// <returns>The created attribute view model.</returns>
        IColorViewModelAttribute CreateReadOnlyColorViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent, string name, string colorBoxText, bool liveUpdate, bool participatesInMultiSelect, ViewModelAttributeOptions viewModelAttributeOptions);
    }
}
