namespace NationalInstruments.InstrumentFramework
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// View model used to create dynamic indicator with tier one settings relevant to tier two settings configuration.
    /// </summary>
    public class TierOneIndicatorForTierTwoViewModel : BaseViewModel
    {
        private readonly IInstrumentViewModel _instrumentViewModel;
        private readonly IEnumerable<IAttribute> _notificationAttributes;
        private readonly IList<IViewModelAttribute> _displayAttributes;
        private IViewModelAttributeActionList _attributeNotificationList;
        private string _tierTwoConfigurationIndicator;

        /// <summary>
        /// View model used to create dynamic indicator with tier one settings relevant to tier two settings configuration.
        /// </summary>
        /// <param name="instrumentViewModel">View model for a device implementing the Dynamic Configuration feature.</param>
        /// <param name="attributes">Tier one attributes used in the indicator.</param>
        public TierOneIndicatorForTierTwoViewModel(IInstrumentViewModel instrumentViewModel, IEnumerable<IAttribute> attributes)
        {
            _instrumentViewModel = instrumentViewModel;

            _notificationAttributes = attributes;
            _displayAttributes = new List<IViewModelAttribute>();
            foreach (IAttribute attribute in attributes)
            {
                // One display view model is built per attribute, with a null parent, so the
                // summary items stand alone and belong to no group.
                _displayAttributes.Add(attribute.CreateViewModelAttribute(instrumentViewModel.Instrument, null));
            }

            // The text is built before notifications are registered, so the indicator holds a
            // value from the start and does not wait for the first change.
            ConstructIndicator();
            RegisterAttributeNotificationLists();
        }

        /// <summary>
        /// Gets the indicator text displaying settings relevant to tier two configuration.
        /// </summary>
        public string TierTwoConfigurationIndicator
        {
            get
            {
                return _tierTwoConfigurationIndicator;
            }

            set
            {
                if (_tierTwoConfigurationIndicator != value)
                {
                    _tierTwoConfigurationIndicator = value;
                    NotifyPropertyChanged(nameof(TierTwoConfigurationIndicator));
                }
            }
        }

        /// <summary>
        /// Called to remove attributes used to monitor tier one settings.
        /// </summary>
        public void UnregisterAttributeNotificationLists()
        {
            _instrumentViewModel.RemoveAttributeActionList(_attributeNotificationList);
        }

        private void RegisterAttributeNotificationLists()
        {
            _attributeNotificationList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);

            foreach (var attribute in _notificationAttributes)
            {
                // Each watched attribute rebuilds the whole summary, so a change in any one of
                // them refreshes the joined text.
                _attributeNotificationList.Add(attribute, ConstructIndicator);
            }

            // Registration stays in effect until UnregisterAttributeNotificationLists is called,
            // which removes this same list object.
            _instrumentViewModel.AddAttributeActionList(_attributeNotificationList);
        }

        private void ConstructIndicator()
        {
            // Null entries and unavailable attributes are skipped, so they add no empty segment
            // between separators.
            var indicatorValues = from attr in _displayAttributes
                                  where attr?.Available == true
                                  select attr.DisplayString;

            // Joining no values gives an empty string, so with no attributes available the
            // indicator shows nothing.
            TierTwoConfigurationIndicator = string.Join("  ·  ", indicatorValues);
        }
    }
}
