/*
 * Adds time-domain value and vertical-scale lookups to the cursor source manager. Each lookup
 * resolves the cursor's channel through the base class, so a cursor set to Automatic reads cursor
 * one's channel, and yields NaN when no channel matches.
 */
namespace NationalInstruments.InstrumentFramework.Internal
{
    internal class TimeDomainCursorSourceChannelManager :
        CursorSourceChannelManager<ITimeDomainChannel>,
        ITimeDomainCursorSourceChannelManager
    {
        public double GetChannelValueAtTime(
            CursorIdentifier cursorIdentifier,
            double timeSinceTrigger,
            Units yAxisUnits)
        {
            var sourceChannel = GetSourceChannel(cursorIdentifier);

            // A NaN time is passed back as NaN without asking the channel.
            return (sourceChannel == null || double.IsNaN(timeSinceTrigger)) ?
                double.NaN :
                sourceChannel.GetValueAtTime(timeSinceTrigger, yAxisUnits);
        }

        public ChannelVerticalInformation GetChannelVerticalInformation(
            CursorIdentifier cursorIdentifier)
        {
            var sourceChannel = GetSourceChannel(cursorIdentifier);

            // Every field is NaN together when no source channel is found.
            return new ChannelVerticalInformation(
                verticalOffset: (sourceChannel == null) ? double.NaN : sourceChannel.VerticalOffset.CurrentValue,
                verticalPosition: (sourceChannel == null) ? double.NaN : sourceChannel.VerticalPosition.CurrentValue,
                yUnitsPerDivision: (sourceChannel == null) ? double.NaN : sourceChannel.YUnitsPerDiv.CurrentValue);
        }
    }
}
