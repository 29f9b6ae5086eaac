using NationalInstruments.InstrumentFramework.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using Media = System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// View model for a class that offers a dynamic indicator of trigger state.
    /// </summary>
    public sealed class TriggerStateIndicatorViewModel : BaseViewModel
    {
        /// <summary>
        /// Every TriggerState value read from the attribute needs an entry here, or
        /// TriggerStateIconStyle throws KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<TriggerState, string> _resourceKeyForTriggerStateString = new Dictionary<TriggerState, string>
        {
            { InstrumentFramework.TriggerState.AutoTriggered, "AutoTriggeredIconStyle" },
            { InstrumentFramework.TriggerState.Triggered, "TriggeredIconStyle" },
            { InstrumentFramework.TriggerState.WaitingForTrigger, "TriggerWaitingIconStyle" },
            { InstrumentFramework.TriggerState.Stopped, "TriggerStoppedIconStyle" },
            { InstrumentFramework.TriggerState.WaitingForGenerationToComplete, "GeneratingIconStyle" },
        };

        private readonly IEnumAttribute<TriggerState> _triggerState;
        private readonly IBooleanAttribute _showTriggerState;
        private readonly IInstrumentViewModel _instrumentViewModel;
        private IEnumViewModelAttribute _triggerStateViewModel;

        /// <summary>
        /// Constructor for a dynamic indicator of trigger state with an inactive trigger indicator when set to Stopped state.
        /// </summary>
        /// <param name="triggerState">Trigger state attribute.</param>
        /// <param name="instrumentViewModel">Instrument view model for the indicator.</param>
        public TriggerStateIndicatorViewModel(IEnumAttribute<TriggerState> triggerState, IInstrumentViewModel instrumentViewModel)
            : this(triggerState, null, instrumentViewModel)
        {
        }

        /// <summary>
        /// Constructor for a dynamic indicator of trigger state.
        /// </summary>
        /// <param name="triggerState">Trigger state attribute.</param>
        /// <param name="showTriggerState">Boolean attribute controlling the dynamic visibility of the trigger state indicator.</param>
        /// <param name="instrumentViewModel">Instrument view model for the indicator.</param>
        public TriggerStateIndicatorViewModel(IEnumAttribute<TriggerState> triggerState, IBooleanAttribute showTriggerState, IInstrumentViewModel instrumentViewModel)
        {
            _triggerState = triggerState;
            _showTriggerState = showTriggerState;
            _instrumentViewModel = instrumentViewModel;
            // Registration reads TriggerState, which creates the enum view model attribute at
            // construction time rather than on first binding.
            RegisterAttributeNotificationLists();
        }

        /// <summary>
        /// Gets the view model attribute used for trigger state.
        /// </summary>
        public IEnumViewModelAttribute TriggerState
        {
            get
            {
                if (_triggerStateViewModel == null)
                {
                    // The view model is created lazily once and reused, so the registered action
                    // lists and later reads refer to the same object.
                    _triggerStateViewModel = _triggerState.CreateReadOnlyEnumViewModelAttribute(_instrumentViewModel.Instrument);
                }

                return _triggerStateViewModel;
            }
        }

        /// <summary>
        /// Gets the style of the trigger state icon reflecting the current state value.
        /// </summary>
        public Style TriggerStateIconStyle
        {
            get
            {
                string resourceKey = _resourceKeyForTriggerStateString[_triggerState.CurrentValue];
                return (Style)Controls.InstrumentPanelsResources.Instance[resourceKey];
            }
        }

        /// <summary>
        /// Gets a value indicating whether the trigger state indicator will show or hide in dynamic state.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // With no visibility attribute, the indicator is always visible.
                return _showTriggerState?.CurrentValue ?? true;
            }
        }

        private void RegisterAttributeNotificationLists()
        {
            // Add the current trigger state view model attribute to notification list.
            var attributeNotificationList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            // The enum view model's own action lists are registered directly, so its display value
            // stays current apart from the icon style.
            foreach (var list in TriggerState.CreateViewModelAttributeActionLists())
            {
                _instrumentViewModel.AddAttributeActionList(list);
            }

            // Register the update of the TriggerStateIconStyle as a callback to be made when this attribute changes.
            attributeNotificationList.Add(TriggerState, () =>
            {
                NotifyPropertyChanged(nameof(TriggerStateIconStyle));
            });

            // The visibility callback is added only when a visibility attribute was supplied,
            // because the short constructor passes null.
            if (_showTriggerState != null)
            {
                // Register the update of the visibility as a callback to be made when this attribute changes.
                attributeNotificationList.Add(_showTriggerState, () =>
                {
                    NotifyPropertyChanged(nameof(IsVisible));
                });
            }

            // The lists are added with no matching removal here, so they stay registered for the
            // lifetime of the instrument view model.
            _instrumentViewModel.AddAttributeActionList(attributeNotificationList);
        }
    }
}
