using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class is used when interacting with Source Regeneration to store information about a Source.
    /// </summary>
    public class SourceInformation : ISourceInformation
    {
        /// <summary>
        /// This class is used to create an instance of SourceInformation
        /// </summary>
        public SourceInformation()
        {
            // Starts as empty rather than null so the string comparison in ReferringChannel has a
            // defined value before a source is assigned.
            Source = string.Empty;
        }

        /// <summary>
        /// Get or set the Source.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Get or set the Channel Collection that is used for this Source.
        /// </summary>
        public IChannelCollection ChannelCollection { get; set; }

        /// <summary>
        /// Gets the referring alias for the source.
        /// </summary>
        public string ReferringAlias
        {
            get
            {
                // Read once into a local because ReferringChannel searches the collection on every
                // access.
                IChannel referringChannel = ReferringChannel;
                if (referringChannel == null)
                {
                    // No channel in the collection uses this source, so there is no alias to
                    // report.
                    return string.Empty;
                }

                return referringChannel.Alias.CurrentValue;
            }
        }

        /// <summary>
        /// Gets the referring function for the source.
        /// </summary>
        public string ReferringFunction
        {
            get
            {
                IChannel referringChannel = ReferringChannel;
                if (referringChannel == null)
                {
                    return string.Empty;
                }

                // A channel may have no active function; that case reports an empty string rather
                // than throwing.
                return referringChannel.ActiveFunction == null ? string.Empty : referringChannel.ActiveFunction.CurrentValue;
            }
        }

        /// <summary>
        /// Gets the supported function information pairs of the source.
        /// </summary>
        public ReadOnlyDictionary<string, IEnumValueInformation> SupportedFunctionInformationPairs
        {
            get
            {
                // Falls through three levels: the first channel's active function, then
                // SourceCapabilities, then an empty dictionary. ChannelCollection is not
                // null-checked here, so this getter requires it to be set.
                IChannel firstChannel = ChannelCollection.Channels.FirstOrDefault();
                if (firstChannel != null && firstChannel.ActiveFunction != null)
                {
                    return firstChannel.ActiveFunction.SupportedEnumValueInformationPairs;
                }

                if (SourceCapabilities != null)
                {
                    // Builds a new read-only dictionary on each call; keys come from the entry
                    // keys, so duplicate keys in SupportedUIInformation make ToDictionary throw.
                    return new ReadOnlyDictionary<string, IEnumValueInformation>(
                        SourceCapabilities.SupportedUIInformation.ToDictionary(enumValInfo => enumValInfo.Key, enumValInfo => (IEnumValueInformation)enumValInfo));
                }

                return new ReadOnlyDictionary<string, IEnumValueInformation>(
                    new Dictionary<string, IEnumValueInformation>());
            }
        }

        /// <summary>
        /// Gets the instance of the source capabilities.
        /// </summary>
        public ISourceCapabilities SourceCapabilities { get; set; }

        /// <summary>
        /// Returns the first channel whose current source equals Source by exact, case-sensitive
        /// string match, or null when there is no collection or no match.
        /// </summary>
        private IChannel ReferringChannel
        {
            get
            {
                if (ChannelCollection == null)
                {
                    return null;
                }

                return ChannelCollection.Channels.FirstOrDefault(ch => ch.Source.CurrentValue == Source);
            }
        }

        /// <summary>
        /// Updates the source using SourceCapabilities.
        /// </summary>
        /// <param name="source">The new source.</param>
        public void UpdateSource(string source)
        {
            Source = source;
            // SourceCapabilities must be set before calling; Source is already assigned when this
            // call runs, so a throw here leaves the two out of step.
            SourceCapabilities.UpdateSource(source);
        }
    }
}
