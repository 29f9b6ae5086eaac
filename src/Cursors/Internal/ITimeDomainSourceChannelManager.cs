namespace NationalInstruments.InstrumentFramework.Cursors.Internal
{
    /// <summary>
    /// Manages a list of channels with cursor source information, powered in this instance by a time-domain (real/complex) source.
    /// </summary>
    public interface ITimeDomainSourceChannelManager :
        ISourceChannelManager
    {
        /// <summary>
        /// Gets the channel's value at a point in time.
        /// </summary>
        /// <param name="cursorIdentifier">Cursor identifier.</param>
        /// <param name="timeSinceTrigger">Time since trigger.</param>
        /// <param name="yAxisUnits">Whether to render results in decibels or voltage.</param>
        /// <returns>Value at time for the source provided by the cursor.</returns>
        double GetChannelValueAtTime(
            Identifier cursorIdentifier,
            double timeSinceTrigger,
            Units yAxisUnits);

        /// <summary>
        /// Gets the channel's vertical positioning information.
        /// </summary>
        /// <param name="cursorIdentifier">Cursor identifier.</param>
        /// <returns>Vertical positioning information for the source provided by the cursor.</returns>
        ChannelVerticalInformation GetChannelVerticalInformation(Identifier cursorIdentifier);
    }
}
