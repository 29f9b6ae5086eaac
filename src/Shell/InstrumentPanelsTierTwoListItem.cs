using System.Windows;
using NationalInstruments.CommonModel;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Shell
{
    /// <summary>
    /// A view model which represents an instrument panel group which is displayed as a second 
    /// tier item in the view collection's tab item control.
    /// </summary>
    internal sealed class InstrumentPanelsTierTwoListItem : BaseViewModel, IInstrumentPanelsTierTwoListItem
    {
        /// <summary>
        /// Initializes a new instance of the InstrumentPanelsTierTwoListItem class.
        /// </summary>
        /// <param name="displayName">The display name of the view model.</param>
        /// <param name="uniqueIdentifier">The unique identifier of the view model.</param>
        /// <param name="viewModelAttributeListCreator">The tier 2 view model attribute list creator.</param>
        /// <param name="nonScrollableViewModelAttributeListCreator">The non scrollable tier 2 view model attribute list creator</param>
        /// <param name="isSeparator">Indicates whether this should be represented as a separator.</param>
        /// <param name="displayNonScrollableItemsOnTop">Indicates whether or not this group should display its non scrollable items above its scrollable items</param>
        public InstrumentPanelsTierTwoListItem(string displayName, string uniqueIdentifier, ViewModelAttributeListCreatorDelegate viewModelAttributeListCreator, ViewModelAttributeListCreatorDelegate nonScrollableViewModelAttributeListCreator, bool isSeparator, bool displayNonScrollableItemsOnTop)
        {
            // All values are fixed at construction; an item that should look different has to be
            // built again.
            DisplayName = displayName;
            UniqueIdentifier = uniqueIdentifier;
            ViewModelAttributeListCreator = viewModelAttributeListCreator;
            IsSeparator = isSeparator;
            // Either creator delegate may supply items for the tab; DisplayNonScrollableItemsOnTop
            // only sets where the non-scrollable set is shown relative to the scrollable one.
            NonScrollableViewModelAttributeListCreator = nonScrollableViewModelAttributeListCreator;
            DisplayNonScrollableItemsOnTop = displayNonScrollableItemsOnTop;
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public string DisplayName
        {
            get;
        }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        public string UniqueIdentifier
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether this is a separator.
        /// </summary>
        public bool IsSeparator
        {
            get;
        }

        /// <summary>
        /// Returns the view model list creator.
        /// </summary>
        public ViewModelAttributeListCreatorDelegate ViewModelAttributeListCreator
        {
            get;
        }

        /// <summary>
        /// Returns the view model list creator for the non scrollable items.
        /// </summary>
        public ViewModelAttributeListCreatorDelegate NonScrollableViewModelAttributeListCreator
        {
            get;
        }

        /// <summary>
        /// Returns a boolean indicating whether or not the non-scrollable items should be shown above the rest of the 
        /// scrollable items.
        /// </summary>
        public bool DisplayNonScrollableItemsOnTop
        {
            get;
        }
    }
}
