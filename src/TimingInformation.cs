using NationalInstruments.Core;
using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Structure that encapsulates timing information used to convert between time and position.
    /// </summary>
    public struct TimingInformation : IEquatable<TimingInformation>
    {
        /// <summary>
        /// Constructor for <see cref="TimingInformation"/>.
        /// </summary>
        /// <param name="triggerPosition">Trigger position in seconds.</param>
        /// <param name="mainGraphCenterTime">Main graph center time in seconds.</param>
        /// <param name="timePerDiv">Time per horizontal division in seconds.</param>
        /// <param name="fetchedAcquisitionTime">Time it takes to fetch waveform information in seconds.</param>
        /// <param name="timeOrigin">Relative point in time of the navigation. Represents the center of the graph.</param>
        public TimingInformation(
            double triggerPosition,
            double mainGraphCenterTime,
            double timePerDiv,
            double fetchedAcquisitionTime,
            TimeOrigin timeOrigin)
        {
            TriggerPosition = triggerPosition;
            MainGraphCenterTime = mainGraphCenterTime;
            TimePerDiv = timePerDiv;
            FetchedAcquisitionTime = fetchedAcquisitionTime;
            TimeOrigin = timeOrigin;
        }

        /// <summary>
        /// Gets the trigger position.
        /// </summary>
        public double TriggerPosition { get; }

        /// <summary>
        /// Gets the main graph center time.
        /// </summary>
        public double MainGraphCenterTime { get; }

        /// <summary>
        /// Gets the amount of time per division.
        /// </summary>
        public double TimePerDiv { get; }

        /// <summary>
        /// Gets the acquisition time of the fetched waveform.
        /// </summary>
        public double FetchedAcquisitionTime { get; }

        /// <summary>
        /// Gets the relative point in time of the navigation. Represents the center of the graph.
        /// </summary>
        public TimeOrigin TimeOrigin { get; }

        /// <inheritdoc/>
        public bool Equals(TimingInformation other)
        {
            // The comparison is exact on doubles, so values that differ only by rounding are not
            // equal, and a NaN field makes an instance unequal even to itself.
            return other.TriggerPosition == TriggerPosition
                && other.MainGraphCenterTime == MainGraphCenterTime
                && other.TimePerDiv == TimePerDiv
                && other.FetchedAcquisitionTime == FetchedAcquisitionTime
                && other.TimeOrigin == TimeOrigin;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // A boxed value of another type, or null, compares as unequal.
            return (obj is TimingInformation) && Equals((TimingInformation)obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCodeHelper.CombineHashCodes(
                TriggerPosition.GetHashCode(),
                MainGraphCenterTime.GetHashCode(),
                TimePerDiv.GetHashCode(),
                FetchedAcquisitionTime.GetHashCode(),
                TimeOrigin.GetHashCode());
        }

        /// <inheritdoc/>
        public static bool operator ==(TimingInformation left, TimingInformation right)
        {
            return left.Equals(right);
        }

        /// <inheritdoc/>
        public static bool operator !=(TimingInformation left, TimingInformation right)
        {
            return !left.Equals(right);
        }
    }
}
