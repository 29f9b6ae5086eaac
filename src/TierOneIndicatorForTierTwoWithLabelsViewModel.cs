using NationalInstruments.Restricted;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// View model used to create dynamic indicator with tier one settings relevant to tier two settings configuration.
    /// This indicator includes attribute labels.
    /// </summary>
    public class TierOneIndicatorForTierTwoWithLabelsViewModel : BaseViewModel
    {
        private readonly IInstrumentViewModel _instrumentViewModel;
        private IList<IViewModelAttributeActionList> _viewModelAttributeActionLists;

        /// <summary>
        /// View model used to create dynamic indicator with tier one settings relevant to tier two settings configuration.
        /// </summary>
        /// <param name="instrumentViewModel">View model for a device implementing the Dynamic Configuration feature.</param>
        /// <param name="attributeList">Tier one attributes used in the indicator.</param>
        public TierOneIndicatorForTierTwoWithLabelsViewModel(IInstrumentViewModel instrumentViewModel, IEnumerable<IAttribute> attributeList)
        {
            _instrumentViewModel = instrumentViewModel;

            var attributeViewModelList = new List<IViewModelAttribute>();
            foreach (var attribute in attributeList)
            {
                attributeViewModelList.Add(attribute.CreateViewModelAttribute(_instrumentViewModel.Instrument, null));
            }

            // The display list is a separate copy, so changing DisplayAttributeList leaves the
            // registered action lists as they were.
            DisplayAttributeList = new List<IViewModelAttribute>(attributeViewModelList);

            // Action lists are built once and kept, so unregistering removes exactly the objects
            // that were added.
            InitializeViewModelAttributeActionList(attributeViewModelList);
            RegisterAttributeNotificationLists();
        }

        /// <summary>
        /// Gets the list of view model attributes to display.
        /// </summary>
        public List<IViewModelAttribute> DisplayAttributeList { get; }

        /// <summary>
        /// Called to remove attributes used to monitor tier one settings.
        /// </summary>
        public void UnregisterAttributeNotificationLists()
        {
            foreach (var list in _viewModelAttributeActionLists)
            {
                _instrumentViewModel.RemoveAttributeActionList(list);
            }
        }

        private void InitializeViewModelAttributeActionList(IEnumerable<IViewModelAttribute> attributeList)
        {
            _viewModelAttributeActionLists = new List<IViewModelAttributeActionList>();
            foreach (var attribute in attributeList)
            {
                // A single attribute may supply several action lists, and all of them are
                // flattened into one collection.
                _viewModelAttributeActionLists.AddRange(attribute.CreateViewModelAttributeActionLists());
            }
        }

        private void RegisterAttributeNotificationLists()
        {
            foreach (var list in _viewModelAttributeActionLists)
            {
                _instrumentViewModel.AddAttributeActionList(list);
            }
        }
    }
}
