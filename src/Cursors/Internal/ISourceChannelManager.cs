using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Cursors.Internal
{
    /// <summary>
    /// Manages a list of channels with source cursor information.
    /// </summary>
    public interface ISourceChannelManager
    {
        /// <summary>
        /// Adds channels to the list.
        /// </summary>
        /// <param name="channelsToAdd">Channels to add to the list.</param>
        void AddChannels(IEnumerable<IChannel> channelsToAdd);

        /// <summary>
        /// Removes channels from the list.
        /// </summary>
        /// <param name="channelsToRemove">Channels to remove from the list.</param>
        void RemoveChannels(IEnumerable<IChannel> channelsToRemove);

        /// <summary>
        /// Tells the manager to update under-the-hood information.  Called after AddChannels, RemoveChannels.
        /// </summary>
        void UpdateChannels();

        /// <summary>
        /// Gets the source attribute.
        /// </summary>
        /// <param name="cursorIdentifier">The cursor identifier.</param>
        /// <returns>The source attribute.</returns>
        IEnumAttribute<string> GetSourceAttribute(Identifier cursorIdentifier);

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <param name="cursorIdentifier">The cursor identifier.</param>
        /// <returns>The color.</returns>
        string GetColor(Identifier cursorIdentifier);

        /// <summary>
        /// Gets the actual source.
        /// </summary>
        /// <param name="cursorIdentifier">The cursor identifier.</param>
        /// <returns>The actual source.</returns>
        string GetActualSource(Identifier cursorIdentifier);

        /// <summary>
        /// Automatically assigns the source attribute.
        /// </summary>
        /// <param name="cursorIdentifier">The cursor identifier.</param>
        void AutomaticallyAssignSource(Identifier cursorIdentifier);
    }
}
