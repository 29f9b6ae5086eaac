using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.Converters;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Common base class for software channels.
    /// </summary>
    public abstract class SoftwareChannel : BaseChannel
    {
        /// <summary>
        /// Set once a delete is requested and never cleared, so CanDeleteChannel stays false
        /// afterwards even while the queued removal has not yet run.
        /// </summary>
        private bool _deleteChannelPressed;

        /// <summary>
        /// Calls the matching query on the hardware channel with whom this software channel is associated.
        /// </summary>
        protected abstract bool HardwareSourceMatchesUserFilter { get; }

        /// <summary>
        /// Export or Import the configuration of this software channel to the supported output or from the supported input formats.
        /// </summary>
        /// <param name="lexicon">The configuration lexicon that defines the names of the actual configuration items</param>
        /// <param name="container">The container to export to or import from</param>
        /// <param name="export">True to export the configuration, False to import it</param>
        protected abstract void ExchangeSoftwareChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);

        /// <summary>
        /// Utility method for a software channel to check for updated attributes since channel creation.
        /// Useful for names that change due to channel discovery from an external source.
        /// Not intended for use from external client code.
        /// </summary>
        /// <returns>Attributes related to synchronized channels</returns>
        protected abstract IEnumerable<IAttribute> CollectSynchronizedSoftwareChannelAttributes();

        /// <summary>
        /// Do not use unless you are writing plugin code
        /// </summary>
        /// <param name="parameters">Parameters for construction</param>
        protected SoftwareChannel(SoftwareChannelConstructorParameters parameters)
            : base(parameters)
        {
            // A new channel starts with an empty, unavailable source link; a derived channel sets
            // the real source later.
            Source = CreateEmptySourceAttribute(this);
            PinSiteConfiguration = new NoopPinSiteConfiguration();
        }

        /// <summary>
        /// Called by the virtual Duplicate method. Do not use unless you are writing plugin code.
        /// </summary>
        /// <param name="clone">Software channel to clone</param>
        /// <param name="channelCollection">Software channel collection for the construction of the clone</param>
        protected SoftwareChannel(SoftwareChannel clone, IChannelCollection channelCollection)
            : base(clone, channelCollection)
        {
            // The clone gets duplicates of the source and pin-site configuration rather than
            // shared instances, so changing one channel does not change the other.
            Source = clone.Source.Duplicate();
            PinSiteConfiguration = clone.PinSiteConfiguration.Duplicate();
        }

        /// <inheritdoc/>
        public override IEnumAttribute<string> Source { get; protected set; }

        /// <inheritdoc/>
        public override bool CanDuplicate { get { return false; } }

        /// <inheritdoc/>
        public override IPinSiteConfiguration PinSiteConfiguration { get; protected set; }

        /// <inheritdoc/>
        public override bool MatchesUserFilter
        {
            // While the pin map file is not valid, every software channel counts as matching,
            // which keeps it visible in the plot.
            get
            {
                //In HSD, there is no known-good, so assume that everything matches the user filter.
                if (!PinMapService.FileIsValid)
                    return true;
                return HardwareSourceMatchesUserFilter;
            }
        }

        /// <summary>
        /// Create a read only link attribute for the source channel. If plugin startup sequence
        /// is modified, this method should probably lose its "public static" status.
        /// </summary>
        /// <param name="parent">the channel that will own the source channel link attribute</param>
        /// <returns>the source channel link attribute</returns>
        public static IEnumAttribute<string> CreateEmptySourceAttribute(object parent)
        {
            // The enum starts with one empty-string entry and an empty-string current value, so
            // the selection is valid before any real sources exist.
            IEnumAttribute<string> source = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.UpdateThenResume,
                new HelpSource(parent, "Channel"),
                new Dictionary<string, string>() { { string.Empty, string.Empty } },
                string.Empty);
            // The attribute is marked not available at once, so the placeholder source is not
            // offered as a real choice.
            source.MarkNotAvailable();
            return source;
        }

        /// <summary>
        /// Deletes this channel.
        /// </summary>
        /// <param name="instrument">The instrument</param>
        public void DeleteChannel(IInstrument instrument)
        {
            // The removal runs as a queued hardware update action and not at once, so the channel
            // still exists when this method returns.
            instrument.UpdateHardwareWithAction(new UpdateAction(() =>
            {
                instrument.ChannelQueueManager.RemoveChannels(new List<IChannel> { this });
                // This will trigger the instance to be removed from the plot context, 
                // and will cause it to be disposed via the DisposePlotContext() method
            }, UpdateBehavior.ClearAndUpdateThenResume));
            // The flag is set right after queuing, which blocks a second delete before the queued
            // action has run.
            _deleteChannelPressed = true;
        }

        /// <summary>
        /// Returns whether this channel can be deleted - must not be waiting for sessions, and must not already have been deleted
        /// </summary>
        /// <param name="instrument">The instrument containing this channel</param>
        /// <returns>True if can delete, else false</returns>
        public bool CanDeleteChannel(IInstrument instrument)
        {
            // Deletion is refused while monitor mode is waiting for sessions under the current
            // debug status, and also after a delete has already been requested.
            return !instrument.Memento.MonitorMode.CurrentValue.IsWaitingForSessions(instrument.Memento.DebugStatus.CurrentValue)
                && !_deleteChannelPressed;
        }

        /// <inheritdoc/>
        public override void OnPinSiteAwarePreferencesChanged(object sender)
        {
            // Plot visibility is recomputed from the filter on each preference, site or
            // pin-selection change.
            PlotVisible.CurrentValue = MatchesUserFilter;
        }

        /// <inheritdoc/>
        public override void OnSiteFilterSettingsChanged(object sender, int chosenSite)
        {
            PlotVisible.CurrentValue = MatchesUserFilter;
        }

        /// <inheritdoc/>
        public override void OnIsPinSelectedChanged(bool isPinSelected)
        {
            PlotVisible.CurrentValue = MatchesUserFilter;
        }

        /// <summary>
        /// Get the channel corresponding to a particular source
        /// </summary>
        protected IChannel GetChannelForSource(string source)
        {
            // Channels are matched by exact current name. Returns null when none matches, and the
            // first match when names are duplicated.
            return ChannelCollection.Channels.FirstOrDefault(ch => ch.Name.CurrentValue == source);
        }

        #region Configuration

        /// <inheritdoc/>
        protected override void ExchangeChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The base configuration exchange is forwarded in full to the derived software channel
            // in both directions, export and import.
            ExchangeSoftwareChannelConfiguration(lexicon, container, export);
        }

        #endregion Configuration

        /// <inheritdoc/>
        protected override IEnumerable<IAttribute> CollectSynchronizedChannelAttributes()
        {
            var attributes = new List<IAttribute>();
            attributes.AddRange(CollectSynchronizedSoftwareChannelAttributes());
            return attributes;
        }

        /// <summary>
        /// Return a dictionary of channel names and corresponding aliases
        /// </summary>
        /// <typeparam name="TChannel">The type of channel to include in the dictionary</typeparam>
        /// <param name="currentSourceValue">the current source of the associated software channel</param>
        /// <returns>Dictionary of channel names and corresponding aliases</returns>
        protected Dictionary<string, string> GetSupportedSourcePairs<TChannel>(string currentSourceValue)
            where TChannel : IChannel
        {
            var supportedSourceValues = new Dictionary<string, string>();
            // The currently selected source is looked up so it stays in the list even when it no
            // longer matches the user filter; that way the current value is never missing from the
            // choices.
            var currentChannel = ChannelCollection.Channels.FirstOrDefault(ch => ch.Name.CurrentValue == currentSourceValue);
            var availableChannels =
                (from IChannel ch in ChannelCollection.Channels.OfType<TChannel>() where ch.MatchesUserFilter || ch == currentChannel select ch).ToList();

            // Sorting uses the channels' own comparison, which sets the order of the source
            // choices.
            availableChannels.Sort();
            foreach (var channel in availableChannels)
            {
                // Dictionary.Add throws if two channels of this type share a name.
                supportedSourceValues.Add(channel.Name.CurrentValue, channel.Alias.CurrentValue);
            }

            return supportedSourceValues;
        }
    }
}
