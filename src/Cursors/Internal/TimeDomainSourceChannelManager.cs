/*
 * Looks up the channel assigned to a cursor and reads values from it. When a cursor has no
 * channel, every reading comes back as NaN, so callers need no null checks.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Cursors.Internal
{
    internal sealed class TimeDomainSourceChannelManager : SourceChannelManager<ITimeDomainChannel>, ITimeDomainSourceChannelManager
    {
        public TimeDomainSourceChannelManager(Func<ITimeDomainChannel, bool> isChannelAvailableAsCursorSource) : base(isChannelAvailableAsCursorSource)
        {
        }

        /// <summary>
        /// NaN is returned when there is no source channel or the time is NaN, without asking the
        /// channel.
        /// </summary>
        public double GetChannelValueAtTime(Identifier identifier, double timeSinceTrigger, Units yAxisUnits)
        {
            var channel = GetSourceChannel(identifier);
            if (channel == null || double.IsNaN(timeSinceTrigger))
            {
                return double.NaN;
            }

            return channel.GetValueAtTime(timeSinceTrigger, yAxisUnits);
        }

        /// <summary>
        /// With no source channel, all three fields are NaN.
        /// </summary>
        public ChannelVerticalInformation GetChannelVerticalInformation(Identifier identifier)
        {
            var channel = GetSourceChannel(identifier);
            return new ChannelVerticalInformation(
                                channel?.VerticalOffset.CurrentValue ?? double.NaN,
                                channel?.VerticalPosition.CurrentValue ?? double.NaN,
                                channel?.YUnitsPerDiv.CurrentValue ?? double.NaN);

        }
    }
}
