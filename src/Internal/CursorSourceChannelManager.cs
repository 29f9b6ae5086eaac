/*
 * Keeps the channels of one channel type and derives from them the source choices for two cursors,
 * each held in its own string enum attribute. Adding or removing channels rebuilds both
 * attributes' value lists, which keeps each cursor's current source when its key survives. Source
 * lookups, colors and automatic assignment all go through GetActualSource, where a cursor set to
 * Automatic resolves to cursor one's current source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NationalInstruments.Semiconductor.Specifications;
using NationalInstruments.SystemDesign.TemplateAuthoringFramework.DocumentationService;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal class CursorSourceChannelManager<TChannelType> : ICursorSourceChannelManager
        where TChannelType : class, IChannel
    {
        /// <summary>
        /// Created once in the constructor and never replaced; refreshes change only their value
        /// lists and current value.
        /// </summary>
        private readonly IEnumAttribute<string> cursorOneSource;
        private readonly IEnumAttribute<string> cursorTwoSource;
        /// <summary>
        /// Color returned by GetColor when no channel matches the cursor's resolved source.
        /// </summary>
        private readonly string defaultColor = Colors.Black.ToString();
        /// <summary>
        /// Only channels of TChannelType are stored, in the order they were added.
        /// </summary>
        private readonly IList<TChannelType> channels = new List<TChannelType>();

        public CursorSourceChannelManager()
        {
            cursorOneSource = CreateSourceAttribute(CursorIdentifier.One);
            cursorTwoSource = CreateSourceAttribute(CursorIdentifier.Two);
        }

        public void AddChannels(IEnumerable<IChannel> channelsToAdd)
        {
            // Channels of other types are skipped silently. The same channel added twice is stored
            // twice.
            foreach (var channel in channelsToAdd.Where(channel => channel is TChannelType).Cast<TChannelType>())
            {
                channels.Add(channel);
            }

            // Rebuilds both cursors' source lists so the new channels can be chosen at once.
            UpdateChannels();
        }

        public void RemoveChannels(IEnumerable<IChannel> channelsToRemove)
        {
            foreach (var channel in channelsToRemove.Where(channel => channel is TChannelType).Cast<TChannelType>())
            {
                // List removal drops only the first matching entry, so a channel added twice needs
                // two removals.
                channels.Remove(channel);
            }

            UpdateChannels();
        }

        public void UpdateChannels()
        {
            RefreshPossibleSourceValues(CursorIdentifier.One);
            RefreshPossibleSourceValues(CursorIdentifier.Two);
        }

        public IEnumAttribute<string> GetSourceAttribute(CursorIdentifier cursorIdentifier)
        {
            return (cursorIdentifier == CursorIdentifier.One) ? cursorOneSource : cursorTwoSource;
        }

        public string GetColor(CursorIdentifier cursorIdentifier)
        {
            var channel = GetSourceChannel(cursorIdentifier);

            // Yields the color of black when the source is unset, Automatic with no match, or
            // names a channel that is no longer held.
            return (channel != null) ? channel.PlotColor.CurrentValue : defaultColor;
        }

        public string GetActualSource(CursorIdentifier cursorIdentifier)
        {
            var sourceAttribute = GetSourceAttribute(cursorIdentifier);

            // Automatic means follow cursor one. Cursor two set to Automatic, with cursor one on a
            // channel named "CH1", resolves to "CH1".
            return (sourceAttribute.CurrentValue.Equals(Constants.Cursors.AutomaticSource)) ? cursorOneSource.CurrentValue : sourceAttribute.CurrentValue;
        }

        public void AutomaticallyAssignSource(CursorIdentifier cursorIdentifier)
        {
            var sourceAttribute = GetSourceAttribute(cursorIdentifier);
            if (cursorIdentifier == CursorIdentifier.One)
            {
                // Prefers the first enabled channel, then the first channel of any state, and
                // falls back to SourceNotSet when the list is empty.
                var candidateChannel = channels.FirstOrDefault(channel => channel.Enabled.CurrentValue) ??
                    channels.FirstOrDefault();

                sourceAttribute.CurrentValue = candidateChannel?.Name.CurrentValue ?? Constants.Cursors.SourceNotSet;
            }
            else
            {
                // Cursor two is not tied to a channel; it follows cursor one through
                // GetActualSource.
                sourceAttribute.CurrentValue = Constants.Cursors.AutomaticSource;
            }
        }

        protected TChannelType GetSourceChannel(CursorIdentifier cursorIdentifier)
        {
            var source = GetActualSource(cursorIdentifier);

            // Matching is by channel name, which is the key used in the source dictionary.
            return channels.FirstOrDefault(channel => channel.Name.CurrentValue == source);
        }

        private IEnumAttribute<string> CreateSourceAttribute(CursorIdentifier cursorIdentifier)
        {
            return AttributeFactory.CreateEnumAttribute<string>(
                AttributeAccessBehavior.AlwaysReadWrite,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("Cursor.Source"),
                CreateSourceEnumValueDictionary(cursorIdentifier),
                Constants.Cursors.SourceNotSet);
        }

        private IDictionary<string, IEnumValueInformation> CreateSourceEnumValueDictionary(
            CursorIdentifier cursorIdentifier)
        {
            // SourceNotSet is always present but hidden and disabled, so it can be held as a value
            // without being offered as a choice.
            var sourceEnumValuePairs = new Dictionary<string, IEnumValueInformation>
            {
                [Constants.Cursors.SourceNotSet] = new EnumValueInformation
                {
                    ValueAsString = Resources.Strings.Unassigned,
                    Group = 0,
                    Enabled = false,
                    Hidden = true
                },
            };

            // Only cursor two may select Automatic; for cursor one it is hidden and disabled.
            var showAutomatic = (cursorIdentifier == CursorIdentifier.Two);
            sourceEnumValuePairs[Constants.Cursors.AutomaticSource] = new EnumValueInformation
            {
                ValueAsString = Resources.Strings.CursorSourceAutomatic,
                Group = 0,
                Enabled = showAutomatic,
                Hidden = !showAutomatic
            };

            foreach (TChannelType channel in channels)
            {
                var enabled = channel.Enabled.CurrentValue;
                // Keyed by channel name and shown by alias. Disabled channels stay in the
                // dictionary but are hidden, and a repeated name keeps only the last channel. With
                // two channels the dictionary holds four entries.
                sourceEnumValuePairs[channel.Name.CurrentValue] = new EnumValueInformation
                {
                    ValueAsString = channel.Alias.CurrentValue,
                    Group = 0,
                    Enabled = enabled,
                    Hidden = !enabled
                };
            }

            return sourceEnumValuePairs;
        }

        private void RefreshPossibleSourceValues(CursorIdentifier cursorIdentifier)
        {
            var sourceAttribute = (cursorIdentifier == CursorIdentifier.One) ? cursorOneSource : cursorTwoSource;
            var newSourceValues = CreateSourceEnumValueDictionary(cursorIdentifier);
            var oldSourceValues = sourceAttribute.SupportedEnumValueInformationPairs;
            // The attribute is updated only when the counts differ or an old pair is missing from
            // the new set, which avoids needless value updates.
            if (oldSourceValues.Count != newSourceValues.Count ||
                oldSourceValues.Except(newSourceValues).Any())
            {
                // A current source whose channel is gone is reset to SourceNotSet rather than left
                // on a missing key.
                var currentValueKey = newSourceValues.ContainsKey(sourceAttribute.CurrentValue) ?
                    sourceAttribute.CurrentValue :
                    Constants.Cursors.SourceNotSet;
                sourceAttribute.UpdateSupportedEnumValueInformationPairsAndValue(
                    newSourceValues,
                    currentValueKey);
            }
        }
    }
}
