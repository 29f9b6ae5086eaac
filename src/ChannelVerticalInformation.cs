using NationalInstruments.Core;
using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    ///  Stores information about the Vertical axis.
    /// </summary>
    [ProxyShareable]
    public struct ChannelVerticalInformation : IEquatable<ChannelVerticalInformation>
    {
        /// <summary>
        /// Initializes the ChannelVerticalInformation struct.
        /// </summary>
        public ChannelVerticalInformation(double verticalOffset, double verticalPosition, double yUnitsPerDiv)
        {
            // All three values are fixed at construction, so equality and the hash code never
            // change for an instance.
            VerticalOffset = verticalOffset;
            VerticalPosition = verticalPosition;
            YUnitsPerDiv = yUnitsPerDiv;
        }

        /// <summary>
        /// Stores the analog offset used by the vertical axis.
        /// </summary>
        public double VerticalOffset { get; }

        /// <summary>
        /// Stores the analog position used by the vertical axis.
        /// </summary>
        public double VerticalPosition { get; }

        /// <summary>
        /// Stores the number of y-units represented by a division of the waveform graph plot area.
        /// </summary>
        public double YUnitsPerDiv { get; }

        /// <summary>
        /// Determines whether this instance and another specified <see cref="ChannelVerticalInformation"/> object have the same value.
        /// </summary>
        /// <param name="other">An object to compare to this instance.</param>
        /// <returns>True if other is the same as this instance; otherwise, false.</returns>
        public bool Equals(ChannelVerticalInformation other)
        {
            // Exact double comparison: NaN never equals itself, so a value holding NaN is not
            // equal to its own copy.
            return
                other.VerticalOffset == VerticalOffset
                && other.VerticalPosition == VerticalPosition
                && other.YUnitsPerDiv == YUnitsPerDiv;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // A boxed value of another type, or null, is never equal.
            if (obj is ChannelVerticalInformation)
            {
                ChannelVerticalInformation instance = (ChannelVerticalInformation)obj;
                return Equals(instance);
            }

            return false;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Any change to the fields compared in Equals must be made here too, or equal values
            // could hash differently.
            return HashCodeHelper.CombineHashCodes(
                VerticalOffset.GetHashCode(),
                VerticalPosition.GetHashCode(),
                YUnitsPerDiv.GetHashCode());
        }

        /// <summary>
        /// Evaluates if Left and Right are equal.
        /// </summary>
        /// <param name="left">Object used for equality comparison.</param>
        /// <param name="right">Object used for equality comparison.</param>
        /// <returns>If objects are equal.</returns>
        public static bool operator ==(ChannelVerticalInformation left, ChannelVerticalInformation right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Evaluates if Left and Right are not the same.
        /// </summary>
        /// <param name="left">Object used for equality comparison.</param>
        /// <param name="right">Object used for equality comparison.</param>
        /// <returns>If objects are not equal.</returns>
        public static bool operator !=(ChannelVerticalInformation left, ChannelVerticalInformation right)
        {
            return !left.Equals(right);
        }
    }
}
