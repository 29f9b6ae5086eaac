using System;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// BaseEnumValueInformation base class.
    /// </summary>
    public abstract class BaseEnumValueInformation : BaseViewModel, IEnumValueInformation, IEquatable<IEnumValueInformation>, IComparable<IEnumValueInformation>
    {
        /// <summary>
        /// Gets or sets the enum value as a string.
        /// </summary>
        public abstract string ValueAsString { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the attribute's value is enabled.
        /// </summary>
        public abstract bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the attribute's value is the default.
        /// </summary>
        public abstract bool Default { get; set; }

        /// <summary>
        /// Gets or sets an icon to display for the attribute's value.
        /// </summary>
        public abstract ImageSource Icon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the attribute's value is hidden in the UI.
        /// </summary>
        public abstract bool Hidden { get; set; }

        /// <summary>
        /// Gets or sets a grouping of the attribute's channel name. Allows for custom ordering to subcollections of an attribute's value.
        /// </summary>
        public abstract int Group { get; set; }

        /// <summary>
        /// An event that indicates changes in this attribute's presentation to the user.
        /// </summary>
        public abstract AttributeStateNotification State { get; set; }

        /// <summary>
        /// Returns if this instance is equal to another instance of an ENUM.
        /// </summary>
        /// <param name="that">The second enum value to compare to this instrance.</param>
        /// <returns>If both ENUMS are the same.</returns>
        public bool Equals(IEnumValueInformation that)
        {
            if (ReferenceEquals(this, that))
            {
                return true;
            }
            else
            {
                // Equality compares every displayed property, but ValueAsString is compared
                // without regard to case, so "On" and "on" count as equal when the rest match.
                return that != null && Enabled == that.Enabled &&
                    Default == that.Default &&
                    string.Equals(ValueAsString, that.ValueAsString, StringComparison.OrdinalIgnoreCase) &&
                    Group == that.Group && Hidden == that.Hidden && State == that.State &&
                    Equals(Icon, that.Icon);
            }
        }

        /// <summary>
        /// Comparer method for if one enum value is greater/lesser than another enum value.
        /// </summary>
        /// <param name="that">A instance of an enum.</param>
        /// <returns>If greater than, 1; less that -1; True 0</returns>
        public int CompareTo(IEnumValueInformation that)
        {
            // Ordering is by Group first, then Default, then ValueAsString. A null argument throws
            // here, since that.Group is read without a check.
            if (Group.Equals(that.Group))
            {
                if (!Default.Equals(that.Default))
                {
                    // The comparison is reversed so that a Default of true sorts before false
                    // within the same group.
                    return that.Default.CompareTo(Default);
                }
                else
                {
                    // This tie-break uses a culture-sensitive, case-sensitive comparison, so it
                    // can order two values that Equals treats as the same.
                    return this.ValueAsString.CompareTo(that.ValueAsString);
                }
            }
            else
            {
                return Group.CompareTo(that.Group);
            }
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public override int GetHashCode()
        {
            // The hash uses only Group and ValueAsString. Because Equals ignores case, the string
            // is hashed without regard to case as well.
            return Group.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(ValueAsString);
        }

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to a specified System.Object.
        /// </summary>
        /// <param name="obj">An System.Object to compare to the current instance.</param>
        /// <returns> True if the value of the value parameter equals the value of this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as BaseEnumValueInformation;
            // Only other BaseEnumValueInformation objects can be equal here. Other
            // IEnumValueInformation types must go through the typed Equals instead.
            return (other is not null) && this.Equals((IEnumValueInformation)other);
        }

        /// <summary>
        /// Tests whether two enum values are equal.
        /// </summary>
        /// <param name="left">First BaseEnumValueInformation(ENUM) to compare.</param>
        /// <param name="right">Second BaseEnumValueInformation(ENUM) to compare.</param>
        /// <returns>true if the enum values are equal; otherwise, false.</returns>
        public static bool operator ==(BaseEnumValueInformation left, BaseEnumValueInformation right)
        {
            // Two null operands are equal, and a null operand never equals a non-null one.
            if (left is not null)
            {
                return left.Equals((IEnumValueInformation)right);
            }
            else
            {
                return right is null;
            }
        }

        /// <summary>
        /// Tests whether two enum values are not equal.
        /// </summary>
        /// <param name="left">First BaseEnumValueInformation(ENUM) to compare.</param>
        /// <param name="right">Second BaseEnumValueInformation(ENUM) to compare.</param>
        /// <returns>true if the enum values are not equal; otherwise, false.</returns>
        public static bool operator !=(BaseEnumValueInformation left, BaseEnumValueInformation right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Tests whether an BaseEnumValueInformation(ENUM) value is less than another. 
        /// BaseEnumValueInformation result is first calculated by using comparing the grouping property.
        /// If equal, calculated by using the default boolean to determine who is in the front of the colleciton.
        /// If equal, calculated by using to see who's string value is higher.
        /// </summary>
        /// <param name="left">First BaseEnumValueInformation value.</param>
        /// <param name="right">Second BaseEnumValueInformation value.</param>
        /// <returns>true if the value of left is less than the value of right; otherwise, false.</returns>
        public static bool operator <(BaseEnumValueInformation left, BaseEnumValueInformation right)
        {
            if (left is not null)
            {
                return left.CompareTo(right) < 0;
            }
            else
            {
                // Null sorts before every non-null value, and null is not less than null.
                return right is not null;
            }
        }

        /// <summary>
        /// Tests whether an BaseEnumValueInformation(ENUM) value is less than or equal to another. 
        /// BaseEnumValueInformation result is first calculated by using comparing the grouping property.
        /// If equal, calculated by using the default boolean to determine who is in the front of the colleciton.
        /// If equal, calculated by using to see who's string value is higher.
        /// </summary>
        /// <param name="left">First BaseEnumValueInformation value.</param>
        /// <param name="right">Second BaseEnumValueInformation value.</param>
        /// <returns>true if the value of left is less than or equal to the value of right; otherwise, false.</returns>
        public static bool operator <=(BaseEnumValueInformation left, BaseEnumValueInformation right)
        {
            // A null left side is always less than or equal. A null right side with a non-null
            // left side reaches CompareTo, which throws.
            return left is null || !(left.CompareTo(right) > 0);
        }

        /// <summary>
        /// Tests whether a BaseEnumValueInformation(ENUM) value is greater than a second. 
        /// BaseEnumValueInformation result is first calculated by using comparing the grouping property.
        /// If equal, calculated by using the default boolean to determine who is in the front of the colleciton.
        /// If equal, calculated by using to see who's string value is higher.
        /// </summary>
        /// <param name="left">First BaseEnumValueInformation value.</param>
        /// <param name="right">Second BaseEnumValueInformation value.</param>
        /// <returns>true if the value of left is greater than the value of right; otherwise, false.</returns>
        public static bool operator >(BaseEnumValueInformation left, BaseEnumValueInformation right)
        {
            // The >, >= and != operators are defined as negations, so they follow the null rules
            // of <=, < and == exactly.
            return !(left <= right);
        }

        /// <summary>
        /// Tests whether a BaseEnumValueInformation(ENUM) value is greater than or equal to a second. 
        /// BaseEnumValueInformation result is first calculated by using comparing the grouping property.
        /// If equal, calculated by using the default boolean to determine who is in the front of the colleciton.
        /// If equal, calculated by using to see who's string value is higher.
        /// </summary>
        /// <param name="left">First BaseEnumValueInformation value.</param>
        /// <param name="right">Second BaseEnumValueInformation value.</param>
        /// <returns>true if the value of left is greater than or equal to the value of right; otherwise, false</returns>
        public static bool operator >=(BaseEnumValueInformation left, BaseEnumValueInformation right)
        {
            return !(left < right);
        }
    }
}
