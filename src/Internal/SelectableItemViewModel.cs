/*
 * Channel view model that carries a description attribute next to the common channel fields, all
 * of which are passed unchanged to the base class. Its override adds the description's action
 * lists to the list it is handed.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class SelectableItemViewModel : BaseChannelViewModel, ISelectableItemViewModel
    {
        #region Constructors

        public SelectableItemViewModel(
            IChannel channel,
            IStringViewModelAttribute name,
            IViewModelAttribute value,
            IViewModelAttribute description,
            IEnumViewModelAttribute source,
            IStringViewModelAttribute plotColor,
            IPlotThicknessViewModelAttribute plotThickness,
            IBooleanViewModelAttribute plotVisible,
            IDoubleViewModelAttribute minimum,
            IDoubleViewModelAttribute maximum,
            bool selected) :
            base(
                channel,
                name,
                value,
                source,
                plotColor,
                plotThickness,
                plotVisible,
                minimum,
                maximum,
                selected)
        {
            Description = description;
        }
        #endregion

        #region Properties

        public IViewModelAttribute Description
        {
            get;
            private set;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Appends to the caller's list rather than returning a new one, so entries already
        /// gathered there stay in place.
        /// </summary>
        protected override void CollectViewModelAttributeActionList(
            List<IViewModelAttributeActionList> viewModelAttributeActionLists)
        {
            // The constructor accepts a null description; it then contributes nothing to the list.
            if (Description != null)
            {
                viewModelAttributeActionLists.AddRange(Description.CreateViewModelAttributeActionLists());
            }
        }

        #endregion
    }
}
