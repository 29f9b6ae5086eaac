namespace NationalInstruments.InstrumentFramework
{
    using Internal;
    using Shell;
    using System.Linq;

    /// <summary>
    /// Provides results for instrument panels tier tow list item factory calls.
    /// </summary>
    public static class InstrumentPanelsTierTwoListItemFactory
    {
        /// <summary>
        /// Factory method to create an instance of the <see cref="IInstrumentPanelsTierTwoListItem"/> type.
        /// </summary>
        /// <param name="uniqueIdentifier">The channel identifier of the list item.</param>
        /// <param name="viewModelAttributeListCreator">The method that returns the view model attributes used for the tier two view.</param>
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoListItem(string uniqueIdentifier, ViewModelAttributeListCreatorDelegate viewModelAttributeListCreator) =>
            new InstrumentPanelsTierTwoListItem(string.Empty, uniqueIdentifier, viewModelAttributeListCreator, () => Enumerable.Empty<IViewModelAttribute>(), false, false);

        /// <summary>
        /// Factory method to create an instance of the <see cref="IInstrumentPanelsTierTwoListItem"/> type.
        /// </summary>
        /// <param name="displayName">The display name of the list item.</param>
        /// <param name="uniqueIdentifier">The channel identifier of the list item.</param>
        /// <param name="viewModelAttributeListCreator">The method that returns the view model attributes used for the tier two view.</param>
        /// <remarks>Use <see cref="CreateInstrumentPanelsTierTwoListItem(string, ViewModelAttributeListCreatorDelegate)"/> if <paramref name="displayName"/> should never change after end user starts interacting with the UI.</remarks>
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoListItem(string displayName, string uniqueIdentifier, ViewModelAttributeListCreatorDelegate viewModelAttributeListCreator) =>
            new InstrumentPanelsTierTwoListItem(displayName, uniqueIdentifier, viewModelAttributeListCreator, () => Enumerable.Empty<IViewModelAttribute>(), false, false);

        /// <summary>
        /// Factory method to create a <see cref="IInstrumentPanelsTierTwoListItem"/> instance that represents a <see cref="ListItemType.ContentItem"/>.
        /// </summary>
        /// <param name="displayName">The display name of the list item.</param>
        /// <param name="uniqueIdentifier">The channel identifier of the list item.</param>
        /// <param name="viewModelAttributeListCreator">The method that returns the view model attributes used for the tier two view.</param>
        /// <param name="nonScrollableViewModelAttributeListCreator">The method that returns the non-scrollable view model attributes used for the tier two view.</param>
        /// <param name="displayNonScrollableItemsOnTop">Indicates whether the non-scrollable view model attributes are displayed on top.</param>
        /// <remarks>The second list creator can be used for one or more static content items that shouldn't scroll.</remarks>
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoListItem(string displayName, string uniqueIdentifier, ViewModelAttributeListCreatorDelegate viewModelAttributeListCreator, ViewModelAttributeListCreatorDelegate nonScrollableViewModelAttributeListCreator, bool displayNonScrollableItemsOnTop) =>
            new InstrumentPanelsTierTwoListItem(displayName, uniqueIdentifier, viewModelAttributeListCreator, nonScrollableViewModelAttributeListCreator, false, displayNonScrollableItemsOnTop);

        /// <summary>
        /// Factory method to create an instance of the <see cref="IInstrumentPanelsTierTwoListItem"/> type that represents a <see cref="ListItemType.ListSeperator"/>.
        /// </summary>
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoSeparator() =>
            new InstrumentPanelsTierTwoListItem(string.Empty, string.Empty, null, null, true, false);
    }
}
