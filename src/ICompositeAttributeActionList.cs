namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This interface allows adding action lists to multiple action lists.
    /// </summary>
    public interface ICompositeAttributeActionList
    {
        /// <summary>
        /// Adds a model action list to the composite model action list.
        /// </summary>
        /// <param name="attributeActionList">The model attribute action list to be added to the composite action list.</param>
        void AddAttributeActionList(IModelAttributeActionList attributeActionList);

        /// <summary>
        /// Adds a view model action list to the composite view model action list.
        /// </summary>
        /// <param name="attributeActionList">The view model attribute action list to be added to the composite action list.</param>
        void AddAttributeActionList(IViewModelAttributeActionList attributeActionList);
    }
}
