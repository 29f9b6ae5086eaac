/*
 * Exposes an instrument's trigger state to the view both as a read-only enum attribute and as an
 * icon style. The constructor registers action lists with the instrument view model. These let the
 * attribute's own updates reach the view and add a change notice for the icon style. The style is
 * looked up from the current state through a fixed table of resource keys.
 */
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a view model for displaying the instrument trigger state.
    /// </summary>
    public sealed class TriggerStateViewModel : BaseViewModel
    {
        /// <summary>
        /// Covers five trigger states; a state missing from this table makes TriggerStateIconStyle
        /// throw KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<TriggerState, string> ResourceKeyForTriggerStateString =
            new Dictionary<TriggerState, string>
            {
                { global::NationalInstruments.InstrumentFramework.TriggerState.AutoTriggered, "AutoTriggeredIconStyle" },
                { global::NationalInstruments.InstrumentFramework.TriggerState.Triggered, "TriggeredIconStyle" },
                { global::NationalInstruments.InstrumentFramework.TriggerState.WaitingForTrigger, "TriggerWaitingIconStyle" },
                { global::NationalInstruments.InstrumentFramework.TriggerState.Stopped, "TriggerStoppedIconStyle" },
                { global::NationalInstruments.InstrumentFramework.TriggerState.WaitingForGenerationToComplete, "GeneratingIconStyle" },
            };

        private readonly IEnumAttribute<TriggerState> triggerStateAttribute;
        private readonly IInstrumentViewModel instrumentViewModel;
        private IEnumViewModelAttribute triggerStateViewModelAttribute;

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerStateViewModel"/> class.
        /// </summary>
        /// <param name="triggerStateAttribute">The trigger state <see cref="IEnumAttribute{TriggerState}"/>.</param>
        /// <param name="instrumentViewModel">The instrument <see cref="IInstrumentViewModel"/>.</param>
        public TriggerStateViewModel(
            IEnumAttribute<TriggerState> triggerStateAttribute,
            IInstrumentViewModel instrumentViewModel)
        {
            this.triggerStateAttribute = triggerStateAttribute;
            this.instrumentViewModel = instrumentViewModel;
            // Must run after both fields are set, because registration reads TriggerState, which
            // uses them.
            RegisterAttributeNotificationLists();
        }

        /// <summary>
        /// Gets the trigger state view model attribute.
        /// </summary>
        /// <value>
        /// The <see cref="IEnumViewModelAttribute"/> instance.
        /// </value>
        public IEnumViewModelAttribute TriggerState
        {
            get
            {
                // Built once from the instrument on first access, which happens during
                // construction, and reused afterwards.
                if (triggerStateViewModelAttribute == null)
                {
                    triggerStateViewModelAttribute =
                        triggerStateAttribute.CreateReadOnlyEnumViewModelAttribute(instrumentViewModel.Instrument);
                }

                return triggerStateViewModelAttribute;
            }
        }

        /// <summary>
        /// Gets the trigger state icon style.
        /// </summary>
        /// <value>
        /// The <see cref="Style"/> instance.
        /// </value>
        public Style TriggerStateIconStyle
        {
            get
            {
                // Reads the state from the underlying attribute, not the view model attribute, and
                // resolves the style through the shared panel resources; for Triggered this is the
                // TriggeredIconStyle entry.
                var resourceKey = ResourceKeyForTriggerStateString[triggerStateAttribute.CurrentValue];
                return (Style)InstrumentPanelsResources.Instance[resourceKey];
            }
        }

        private void RegisterAttributeNotificationLists()
        {
            var attributeNotification = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            foreach (var viewModelAttributeActionList in TriggerState.CreateViewModelAttributeActionLists())
            {
                this.instrumentViewModel.AddAttributeActionList(viewModelAttributeActionList);
            }

            // Pairs the TriggerState attribute with an action that raises a change notice for
            // TriggerStateIconStyle, which raises no notices of its own.
            attributeNotification.Add(TriggerState, () => NotifyPropertyChanged(nameof(TriggerStateIconStyle)));
            this.instrumentViewModel.AddAttributeActionList(attributeNotification);
        }
    }
}
