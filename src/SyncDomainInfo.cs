using System;
using NationalInstruments.Core;

#nullable enable

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Contains details about the sync domain grouping.
    /// </summary>
    public struct SyncDomainInfo : IEquatable<SyncDomainInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyncDomainInfo"/> struct.
        /// </summary>
        /// <param name="type">The <see cref="SyncTypes"/> associated with this information.</param>
        /// <param name="group">The <see cref="SyncDomain"/> that this information applies to.</param>
        public SyncDomainInfo(SyncTypes type, SyncDomain group)
        {
            Type = type;
            Group = group;
        }

        /// <summary>
        /// Gets the type of <see cref="SyncDomainInfo"/>.
        /// </summary>
        /// <value>The type of <see cref="SyncDomainInfo"/>.</value>
        public SyncTypes Type { get; }

        /// <summary>
        /// Gets the Sync domain associated with this grouping.
        /// </summary>
        /// <value>The Sync domain associated with this grouping.</value>
        public SyncDomain Group { get; }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object? obj)
        {
            // A boxed SyncDomainInfo compares by value. Any other type gives false.
            if (obj is SyncDomainInfo other)
            {
                return Equals(other);
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="SyncDomainInfo"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The other instance.</param>
        /// <returns><c>true</c> if the specified <see cref="SyncDomainInfo"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(SyncDomainInfo other)
        {
            // Both fields must match. Group equality uses SyncDomain's Data comparison.
            return other.Type == Type && other.Group == Group;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash combines both fields so it stays consistent with Equals. Equal values
            // always produce equal hashes.
            return HashCodeHelper.CombineHashCodes(
                Type.GetHashCode(), Group.GetHashCode());
        }

        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>Value indicating if the two items are equal.</returns>
        public static bool operator ==(SyncDomainInfo left, SyncDomainInfo right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Implements the != (inequality) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>Value indicating if the two items are not equal.</returns>
        public static bool operator !=(SyncDomainInfo left, SyncDomainInfo right)
        {
            return !left.Equals(right);
        }
    }
}
