using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.Semiconductor.Specifications;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the view model for a row in the modal table editor, custom
    /// <see cref="IChannelViewModel"/> for <see cref="ChannelTableViewer"/> attributes.
    /// </summary>
    public sealed class TableRowViewModel : BaseChannelViewModel, ITableRowViewModel, IChannelViewModel, IFinalizeViewModelObserver
    {
        /// <summary> Initializes a new instance of the <see cref="TableRowViewModel"/> class. </summary>
        /// <param name="channel">The <see cref="IChannel"/>.</param>
        /// <param name="name">The name <see cref="IStringViewModelAttribute"/>.</param>
        /// <param name="value">The value <see cref="IViewModelAttribute"/>.</param>
        /// <param name="source">The source <see cref="IEnumViewModelAttribute"/>.</param>
        /// <param name="channelSpecificAttributeCollection">The channel specific attribute collection of <see cref="IViewModelAttribute"/>s.</param>
        /// <param name="plotColor">The plot color <see cref="IStringViewModelAttribute"/>.</param>
        /// <param name="plotThickness">The plot thickness <see cref="IPlotThicknessViewModelAttribute"/>.</param>
        /// <param name="plotVisible">The plot visible <see cref="IBooleanViewModelAttribute"/>.</param>
        /// <param name="minimum">The minimum <see cref="IDoubleViewModelAttribute"/>.</param>
        /// <param name="maximum">The maximum <see cref="IDoubleViewModelAttribute"/>.</param>
        /// <param name="selected">The selected value whether it is selected.</param>
        public TableRowViewModel(
            IChannel channel,
            IStringViewModelAttribute name,
            IViewModelAttribute value,
            IEnumViewModelAttribute source,
       IEnumerable<IViewModelAttribute> channelSpecificAttributeCollection,
            IStringViewModelAttribute plotColor = null,
            IPlotThicknessViewModelAttribute plotThickness = null,
            IBooleanViewModelAttribute plotVisible = null,
            IDoubleViewModelAttribute minimum = null,
            IDoubleViewModelAttribute maximum = null,
            bool selected = false)
            : base(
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
            // The plot color is placed ahead of the channel specific attributes so it is the first
            // column.
            var attrCollection = new List<IViewModelAttribute>();
            
            if (plotColor != null)
            {
                attrCollection.Add(plotColor);
            }

            // The collection argument must not be null; AddRange throws on null.
            attrCollection.AddRange(channelSpecificAttributeCollection);
            ChannelSpecificAttributeCollection = attrCollection;
        }

        /// <inheritdoc />
        public IEnumerable<IViewModelAttribute> ChannelSpecificAttributeCollection { get; }

        /// <inheritdoc />
        protected override void CollectViewModelAttributeActionList(List<IViewModelAttributeActionList> viewModelAttributeActionLists)
        {
            // Only the channel specific attributes, including the plot color, take part in the
            // action lists.
            AddToActionList(ChannelSpecificAttributeCollection, viewModelAttributeActionLists);
        }

        private void AddToActionList(IEnumerable<IViewModelAttribute> attributes, IList<IViewModelAttributeActionList> viewModelAttributeActionLists)
        {
            foreach (var attribute in attributes)
            {
                // Groups are flattened recursively so only leaf attributes create action lists;
                // null entries are skipped.
                if (attribute is IGroupViewModelAttribute groupViewModelAttribute)
                {
                    AddToActionList(groupViewModelAttribute.Children, viewModelAttributeActionLists);
                }
                else if (attribute != null)
                {
                    viewModelAttributeActionLists.AddRange(attribute.CreateViewModelAttributeActionLists());
                }
            }
        }
    }
}
