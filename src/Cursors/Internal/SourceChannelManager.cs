using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework.Cursors.Internal
{
    /// <summary>
    /// Manages cursor source channels.
    /// </summary>
    /// <typeparam name="TChannelType">Channel type</typeparam>
    internal class SourceChannelManager<TChannelType> : ISourceChannelManager where TChannelType : class, IChannel
    {
        public SourceChannelManager(Func<TChannelType, bool> isChannelAvailableAsCursorSource)
        {
            _cursorOneSource = CreateSourceAttribute(Identifier.One);
            _cursorTwoSource = CreateSourceAttribute(Identifier.Two);
            _isChannelAvailableAsCursorSource = isChannelAvailableAsCursorSource;
        }

        #region Public Methods

        /// <summary>
        /// Add channels to manage as sources.
        /// </summary>
        /// <param name="channelsToAdd">Channels to add</param>
        public void AddChannels(IEnumerable<IChannel> channelsToAdd)
        {
            // Channels of other types are ignored. An input with no matching channels causes no
            // refresh.
            IEnumerable<TChannelType> channelTypeChannelsToAdd = channelsToAdd.Where(channel => channel is TChannelType).Cast<TChannelType>();
            if (channelTypeChannelsToAdd.Any())
            {
                foreach (TChannelType channelTypeChannelToAdd in channelTypeChannelsToAdd)
                {
                    _channels.Add(channelTypeChannelToAdd);
                }

                UpdateChannels();
            }
        }

        /// <summary>
        /// Removes channels to manage as sources.
        /// </summary>
        /// <param name="channelsToRemove">Channels to remove</param>
        public void RemoveChannels(IEnumerable<IChannel> channelsToRemove)
        {
            // Unlike AddChannels, this refreshes the sources even when nothing matched.
            IEnumerable<TChannelType> channelTypeChannelsToRemove = channelsToRemove.Where(channel => channel is TChannelType).Cast<TChannelType>();
            if (channelTypeChannelsToRemove.Any())
            {
                foreach (TChannelType channelTypeChannelToRemove in channelTypeChannelsToRemove)
                {
                    _channels.Remove(channelTypeChannelToRemove);
                }
            }

            UpdateChannels();
        }

        /// <summary>
        /// Updates the values of cursor source based on channel data.
        /// </summary>
        public void UpdateChannels()
        {
            // The list is sorted before the source values are rebuilt, so menu order follows the
            // channels' sort order. Sort needs TChannelType to be comparable and throws otherwise.
            _channels.Sort();
            RefreshPossibleSourceValues(Identifier.One);
            RefreshPossibleSourceValues(Identifier.Two);
        }

        /// <summary>
        /// Gets the source value of the cursor given the identifier.
        /// </summary>
        /// <param name="identifier">Source cursor identifier.</param>
        /// <returns>Source attribute associated to the provided identifier.</returns>
        public IEnumAttribute<string> GetSourceAttribute(Identifier identifier)
        {
            return identifier == Identifier.One ? _cursorOneSource : _cursorTwoSource;
        }

        /// <summary>
        /// Gets the plotting color of the source given the identifier of the source channel.
        /// </summary>
        /// <param name="identifier">Source cursor identifier</param>
        /// <returns>Color value of the source channel.</returns>
        public string GetColor(Identifier identifier)
        {
            TChannelType sourceChannel = GetSourceChannel(identifier);
            return sourceChannel is null ? _defaultColor : sourceChannel.PlotColor.CurrentValue;
        }

        /// <summary>
        /// Gets the actual source value of the cursor given the identifier.
        /// </summary>
        /// <param name="identifier">Source cursor identifier.</param>
        /// <returns>Source value associated to the provided identifier.</returns>
        public string GetActualSource(Identifier identifier)
        {
            IEnumAttribute<string> source = GetSourceAttribute(identifier);
            // The automatic source resolves to cursor one's selection, so cursor two follows
            // cursor one's channel and colour.
            return source.CurrentValue.Equals(Constants.Cursors.AutomaticSource) ? _cursorOneSource.CurrentValue : source.CurrentValue;
        }

        /// <summary>
        /// Automatically assigns a source that is available from the set of channels the channel manager is handling.
        /// </summary>
        /// <param name="identifier">Source cursor identifier.</param>
        public void AutomaticallyAssignSource(Identifier identifier)
        {
            IEnumAttribute<string> source = GetSourceAttribute(identifier);

            if (identifier == Identifier.One)
            {
                // This prefers the first channel that is available as a cursor source and
                // otherwise falls back to the first channel of any kind. With no channels it falls
                // back to SourceNotSet.
                TChannelType channel = _channels.FirstOrDefault(_isChannelAvailableAsCursorSource) ?? _channels.FirstOrDefault();
                source.CurrentValue = channel?.Name.CurrentValue ?? Constants.Cursors.SourceNotSet;
            }
            else
            {
                source.CurrentValue = Constants.Cursors.AutomaticSource;
            }
        }

        #endregion // Public Methods

        #region Protected Methods

        /// <summary>
        /// Gets the source channel if one exists.
        /// </summary>
        /// <param name="identifier">Cursor identifier.</param>
        /// <returns>The source channel if one exists, or null if the source is not a channel.</returns>
        protected TChannelType GetSourceChannel(Identifier identifier)
        {
            string source = GetActualSource(identifier);
            return _channels.FirstOrDefault(channel => channel.Name.CurrentValue == source);
        }

        #endregion // Protected Methods

        #region Private Methods

        private IEnumAttribute<string> CreateSourceAttribute(Identifier identifier)
        {
            return AttributeFactory.CreateEnumAttribute<string>(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Cursor.Source"),
                CreateSourceEnumValueDictionary(identifier),
                Constants.Cursors.SourceNotSet);
        }

        private IDictionary<string, IEnumValueInformation> CreateSourceEnumValueDictionary(Identifier identifier)
        {
            var sourceEnumValueInformationPairs = new Dictionary<string, IEnumValueInformation>
            {
                [Constants.Cursors.SourceNotSet] = new EnumValueInformation
                {
                    ValueAsString = InstrumentFramework.Resources.Strings.Unassigned,
                    Group = 0,
                    Enabled = false,
                    Hidden = true,
                },
            };

            // Only cursor two may choose the automatic source. For cursor one that entry is
            // present but hidden and disabled.
            bool sourceIsAutomatic = identifier != Identifier.One;
            sourceEnumValueInformationPairs[Constants.Cursors.AutomaticSource] = new EnumValueInformation
            {
                ValueAsString = InstrumentFramework.Resources.Strings.CursorSourceAutomatic,
                Group = 0,
                Enabled = sourceIsAutomatic,
                Hidden = !sourceIsAutomatic
            };

            foreach (TChannelType channel in _channels)
            {
                bool channelIsAvailableAsCursorSource = _isChannelAvailableAsCursorSource(channel);
                // A channel name is the key and its alias is the display text. Two channels with
                // the same name overwrite each other.
                sourceEnumValueInformationPairs[channel.Name.CurrentValue] = new EnumValueInformation
                {
                    ValueAsString = channel.Alias.CurrentValue,
                    Group = 0,
                    Enabled = channelIsAvailableAsCursorSource,
                    Hidden = !channelIsAvailableAsCursorSource,
                };
            }

            return sourceEnumValueInformationPairs;
        }

        private void RefreshPossibleSourceValues(Identifier identifier)
        {
            IEnumAttribute<string> source = identifier == Identifier.One ? _cursorOneSource : _cursorTwoSource;

            IDictionary<string, IEnumValueInformation> superSetValues = CreateSourceEnumValueDictionary(identifier);
            ReadOnlyDictionary<string, IEnumValueInformation> supportedEnumValues = source.SupportedEnumValueInformationPairs;

            // The attribute is rebuilt only when the key or info sets differ. Except relies on the
            // value-info equality, so equal content is not rebuilt.
            bool sourcePairsAreDifferent = (supportedEnumValues.Count != superSetValues.Count) || supportedEnumValues.Except(superSetValues).Any();
            if (sourcePairsAreDifferent)
            {
                // If the current source no longer exists, for example because its channel was
                // removed, the value resets to SourceNotSet instead of keeping a stale key.
                string value = superSetValues.ContainsKey(source.CurrentValue) ? source.CurrentValue : Constants.Cursors.SourceNotSet;
                source.UpdateSupportedEnumValueInformationPairsAndValue(superSetValues, value);
            }
        }

        #endregion // Private Methods

        #region Private Fields

        private readonly Func<TChannelType, bool> _isChannelAvailableAsCursorSource;
        private readonly IEnumAttribute<string> _cursorOneSource;
        private readonly IEnumAttribute<string> _cursorTwoSource;
        private readonly string _defaultColor = Colors.Black.ToString();
        private readonly List<TChannelType> _channels = new List<TChannelType>();

        #endregion // Private Fields
    }
}
