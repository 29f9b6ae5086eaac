using System;
namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A sync domain represents a common timing reference that a signal group can relate to.
    /// </summary>
    public struct SyncDomain : IEquatable<SyncDomain>
    {
        /// <summary>
        /// The constructor is private, so the only instances are the named statics below and
        /// default(SyncDomain), whose Data is 0 and which therefore equals NoneDomain.
        /// </summary>
        private SyncDomain(uint domain)
        {
            Data = domain;
        }

        /// <summary>
        /// Gets the Data associated with the <see cref="SyncDomain"/>.
        /// </summary>
        /// <value>The Data.</value>
        public uint Data { get; }

        /// <summary>
        /// Gets the all domain.
        /// </summary>
        public static readonly SyncDomain AllDomain = new SyncDomain(1);

        /// <summary>
        /// Gets the none domain.
        /// </summary>
        public static readonly SyncDomain NoneDomain = new SyncDomain(0);

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object? obj)
        {
            if (obj is SyncDomain other)
            {
                return Equals(other);
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="SyncDomain"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The domain to compare.</param>
        /// <returns><c>true</c> if the specified <see cref="SyncDomain"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(SyncDomain other)
        {
            // Equality depends only on Data, consistent with GetHashCode below.
            return other.Data == Data;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            return Data.GetHashCode();
        }

        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>Value indicating if the two items are equal.</returns>
        public static bool operator ==(SyncDomain left, SyncDomain right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>Value indicating if the two items are not equal.</returns>
        public static bool operator !=(SyncDomain left, SyncDomain right)
        {
            return !left.Equals(right);
        }
    }
}
