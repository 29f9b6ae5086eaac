using System.Collections.Generic;
using NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Attributes for instrument display container view model.
    /// </summary>
    public sealed class DisplayContainerViewModelAttributes : BaseViewModel
    {
        /// <summary>
        /// Constructor for the display container view model attributes.
        /// </summary>
        /// <param name="instrumentViewModel">The instrument view model.</param>
        /// <param name="displayContainerAttributes">The display container attributes.</param>
        public DisplayContainerViewModelAttributes(IInstrumentViewModel instrumentViewModel,
            DisplayContainerAttributes displayContainerAttributes)
        {
            // Both view model attributes are bound to the instrument of the given view model.
            IsContentCollapsed = displayContainerAttributes.IsContentCollapsed.CreateBooleanViewModelAttribute(instrumentViewModel.Instrument);
            PreferredProportion = displayContainerAttributes.PreferredProportion.CreateDoubleViewModelAttribute(instrumentViewModel.Instrument);
            // This must come after both properties are assigned, because it reads them.
            RegisterAttributeNotificationLists(instrumentViewModel);
        }

        /// <summary>
        /// Gets whether the content portion is collapsed when instrument is deserialized.
        /// </summary>
        public IBooleanViewModelAttribute IsContentCollapsed { get; }

        /// <summary>
        /// Gets the relative amount of preferred proportion of height to be set by the user for the display.
        /// </summary>
        public IDoubleViewModelAttribute PreferredProportion { get; }
        
        private void RegisterAttributeNotificationLists( IInstrumentViewModel instrumentViewModel )
        {
            var actionLists = new List<IViewModelAttributeActionList>();
            // Collapse action lists are registered before proportion action lists.
            actionLists.AddRange( IsContentCollapsed.CreateViewModelAttributeActionLists() );
            actionLists.AddRange( PreferredProportion.CreateViewModelAttributeActionLists() );
            foreach ( var actionList in actionLists )
            {
                instrumentViewModel.AddAttributeActionList( actionList );
            }
        }
    }
}
