using NationalInstruments.Core;
using System;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Struct containing the format version of the lexicon as well as the application version.
    /// </summary>
    [ProxyShareable]
    public struct CompatibleLexiconVersion : IEquatable<CompatibleLexiconVersion>
    {
        /// <summary>
        /// The format version of the lexicon data.
        /// </summary>
        public int FormatVersion { get; init; }

        /// <summary>
        /// The version of the application that creates the lexicon data.
        /// </summary>
        public double ApplicationVersion { get; init; }

        /// <summary>
        /// Determines whether this instance and another specified <see cref="CompatibleLexiconVersion"/> have the same value.
        /// </summary>
        /// <param name="other">An object to compare to this instance.</param>
        /// <returns>True if other is the same as this instance; otherwise, false.</returns>
        public bool Equals(CompatibleLexiconVersion other)
        {
            // ApplicationVersion is compared as an exact double, so versions must be written
            // identically to match.
            return
                other.FormatVersion == FormatVersion
                && other.ApplicationVersion == ApplicationVersion;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Any boxed value of another type, or null, compares unequal.
            if (obj is CompatibleLexiconVersion)
            {
                CompatibleLexiconVersion instance = (CompatibleLexiconVersion)obj;
                return Equals(instance);
            }

            return false;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Combine the same fields Equals compares, so equal versions always hash alike.
            return HashCodeHelper.CombineHashCodes(
                FormatVersion.GetHashCode(),
                ApplicationVersion.GetHashCode());
        }

        /// <summary>
        /// Evaluates if Left and Right are equal.
        /// </summary>
        /// <param name="left">Object used for equality comparison.</param>
        /// <param name="right">Object used for equality comparison.</param>
        /// <returns>If objects are equal.</returns>
        public static bool operator ==(CompatibleLexiconVersion left, CompatibleLexiconVersion right)
        {
            // Default instances (both values zero) compare equal to each other.
            return left.Equals(right);
        }

        /// <summary>
        /// Evaluates if Left and Right are not the same.
        /// </summary>
        /// <param name="left">Object used for equality comparison.</param>
        /// <param name="right">Object used for equality comparison.</param>
        /// <returns>If objects are not equal.</returns>
        public static bool operator !=(CompatibleLexiconVersion left, CompatibleLexiconVersion right)
        {
            return !left.Equals(right);
        }
    }
}
