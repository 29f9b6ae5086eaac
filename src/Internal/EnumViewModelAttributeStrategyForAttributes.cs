using NationalInstruments.Core;
using NationalInstruments.ControlModel;
using NationalInstruments.InstrumentFramework.Plugins;
using NationalInstruments.PlatformFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Presents a boolean attribute as a two-choice list whose entries are the attribute's true and
    /// false strings.
    /// </summary>
    internal sealed class EnumViewModelAttributeStrategyForBooleanAttribute : IEnumViewModelAttributeStrategy, IUpdateActionFactory
    {
        private readonly IBooleanAttribute _attribute;

        public EnumViewModelAttributeStrategyForBooleanAttribute(IBooleanAttribute attribute)
        {
            _attribute = attribute;
        }

        public string CurrentValueAsString
        {
            get
            {
                return _attribute.CurrentValueAsString;
            }
        }

        public AttributeStateNotification State
        {
            get
            {
                // A boolean setting never reports a warning or error state through this strategy.
                return AttributeStateNotification.Normal;
            }
        }

        public IEnumerable<IEnumValueInformation> SupportedValuesAndInformation
        {
            get
            {
                // A new two-item collection is built on every read, listing the true choice first,
                // and both choices are always enabled.
                return new ObservableCollection<IEnumValueInformation>
                {
                    new EnumValueInformation()
                    {
                        ValueAsString = _attribute.TrueValueAsString,
                        Enabled = true,
                    },
                    new EnumValueInformation()
                    {
                        ValueAsString = _attribute.FalseValueAsString,
                        Enabled = true,
                    },
                };
            }
        }

        /// <summary>
        /// Creates update action
        /// </summary>
        /// <param name="value">New value of the attribute</param>
        /// <param name="completion">Called when the async update completes.</param>
        /// <returns>Update action to be queued for execution.</returns>
        public IUpdateAction CreateUpdateAction(Object value, Action completion)
        {
            bool updateValue;
            // The cast throws InvalidCastException for a non-string value; a string matching
            // neither choice reaches the NotSupportedException below.
            if ((string)value == _attribute.TrueValueAsString)
            {
                updateValue = true;
            }
            else if ((string)value == _attribute.FalseValueAsString)
            {
                updateValue = false;
            }
            else
            {
                throw new NotSupportedException();
            }

            // The choice string is converted back to a bool before the attribute's own update
            // action is built.
            return _attribute.CreateUpdateAction((object)updateValue, completion);
        }
    }

    /// <summary>
    /// Represents an enum view model attribute strategy which removes the existing channel before updating
    /// the value of the attribute and after updating the value it will add a new channel. The enum must have a direct one-to-one mapping
    /// between enum value and resource name.
    /// </summary>
    public class EnumViewModelAttributeStrategyForEnumAttributeWithChannelRemoveCreate<TEnumType> : IEnumViewModelAttributeStrategy, IUpdateActionFactory
    {
        private readonly IEnumViewModelAttributeStrategy _decoratedStrategy;
        private readonly IEnumAttribute<TEnumType> _attribute;
        private readonly IInstrument _instrument;

        /// <summary>
        /// Creates a new EnumViewModelAttributeStrategyForEnumAttributeWithChannelRemoveCreate.
        /// </summary>
        /// <param name="instrument">Instrument whose channels are replaced when updating the value.</param>
        /// <param name="attribute">Enum attribute that the strategy should interact with.</param>
        public EnumViewModelAttributeStrategyForEnumAttributeWithChannelRemoveCreate(IInstrument instrument, IEnumAttribute<TEnumType> attribute)
        {
            // Display state and value lists are delegated to the standard enum strategy; only the
            // update path is replaced.
            _decoratedStrategy = new EnumViewModelAttributeStrategy<TEnumType>(
                attribute,
                attribute.CreateUpdateAction);
            _attribute = attribute;
            _instrument = instrument;
        }

        public string CurrentValueAsString
        {
            get
            {
                return _decoratedStrategy.CurrentValueAsString;
            }
        }

        public AttributeStateNotification State
        {
            get
            {
                return _decoratedStrategy.State;
            }
        }

        public IEnumerable<IEnumValueInformation> SupportedValuesAndInformation
        {
            get
            {
                return _decoratedStrategy.SupportedValuesAndInformation;
            }
        }

        /// <summary>
        /// Creates update action
        /// </summary>
        /// <param name="value">New value of the attribute</param>
        /// <param name="completion">Called when the async update completes.</param>
        /// <returns>Update action to be queued for execution.</returns>
        public IUpdateAction CreateUpdateAction(Object value, Action completion)
        {
            // A value that matches no supported string yields the default pair, so the key falls
            // back to the enum's default value and that name is used for the new channel.
            KeyValuePair<TEnumType, IEnumValueInformation> sourceType = _attribute.SupportedEnumValueInformationPairs
                .FirstOrDefault(delegate (KeyValuePair<TEnumType, IEnumValueInformation> kvp) { return object.Equals(value, kvp.Value.ValueAsString); });
            // The enum value's name is used directly as the resource name of the new channel,
            // which relies on the one-to-one mapping between values and resource names.
            var newSourceName = sourceType.Key.ToString();

            // Only the first channel in the memento is captured, and it is read when the action is
            // created, not when it runs, so the channel removed is the one current at creation
            // time.
            var channelToRemove = _instrument.Memento.Channels.FirstOrDefault();

            return new UpdateAction(
                delegate
                {
                    // Removal comes before adding so the instrument never holds the old and new
                    // channels together.
                    _instrument.ChannelQueueManager.RemoveChannels(channelToRemove.ToEnumerable());
                    _instrument.ChannelQueueManager.AddChannel(new ChannelSpecification(newSourceName, string.Empty));

                    return;
                },
                completion,
                ((Attribute<TEnumType>)_attribute).UpdateBehavior);
        }
    }
}
