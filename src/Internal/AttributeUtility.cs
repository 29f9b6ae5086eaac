/*
 * Shared helpers that compare, merge, coerce and synchronize attributes. The synchronization step
 * reads each side's Changed flag to decide the direction of the copy, then uses MarkClean to
 * record that the difference has been handled. The range check and the coercion helpers use the
 * same clamping rule. The list helpers keep the first occurrence of each attribute and match
 * attributes across two collections by position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal static class AttributeUtility
    {
        /// <summary>
        /// Adds the attributes the list does not hold yet, so the first occurrence of each is kept; a null
        /// sequence is skipped instead of throwing.
        /// </summary>
        internal static void AddAttributesUniquely(this List<IAttribute> list, params IEnumerable<IAttribute> attributes)
        {
            if (attributes != null)
            {
                list.AddRange(attributes.Except(list).ToList());
            }
        }

        /// <summary>
        /// Returns the model attribute when a value was copied, otherwise null. With
        /// UpdateDriverFromModel, a changed model always wins, even over a changed driver (that
        /// overwrite is logged). The model-from-driver operations act only when the driver changed.
        /// WithUserOverride keeps a changed model and only logs, while Absolute copies in every
        /// case.
        /// </summary>
        internal static IAttribute? SynchronizeAttribute(
            IAttributeInternal modelAttribute,
            IAttributeInternal driverAttribute,
            SynchronizationOperation operation)
        {
            IAttribute? attributeChanged = null;
            if (operation == SynchronizationOperation.UpdateDriverFromModel)
            {
                if (modelAttribute.Changed)
                {
                    if (driverAttribute.Changed)
                    {
                        EventTracing.InstrumentFrameworkEventSource.Log.UserMementoOverwritingDriverMemento(
                            modelAttribute,
                            driverAttribute);
                    }

                    // Both sides are marked clean after the copy, so neither one looks changed on
                    // the next synchronization.
                    driverAttribute.UpdateFromAttribute(modelAttribute);
                    modelAttribute.MarkClean();
                    driverAttribute.MarkClean();
                    attributeChanged = modelAttribute;
                }
            }
            else if ((operation == SynchronizationOperation.UpdateModelFromDriverWithUserOverride) ||
                     (operation == SynchronizationOperation.UpdateModelFromDriverAbsolute))
            {
                if (driverAttribute.Changed)
                {
                    var synchronizedAttribute = driverAttribute as ISynchronizedAttributeHooks;
                    synchronizedAttribute?.BeginSynchronizeAttribute();

                    // Overwrite user memento if driver memento changed unless we use AbsoluteOverwrite.
                    if (!modelAttribute.Changed ||
                        operation == SynchronizationOperation.UpdateModelFromDriverAbsolute)
                    {
                        modelAttribute.UpdateFromAttribute(driverAttribute);
                        driverAttribute.MarkClean();
                        attributeChanged = modelAttribute;
                    }
                    else if (modelAttribute.Changed)
                    {
                        EventTracing.InstrumentFrameworkEventSource.Log.DriverMementoOverwritingUserMemento(
                            driverAttribute,
                            modelAttribute);
                    }

                    // The hook pair runs even when the user-override branch skipped the copy.
                    // MarkClean comes after EndSynchronizeAttribute, so the driver attribute ends
                    // clean whatever the hook changed.
                    if (synchronizedAttribute != null)
                    {
                        // Driver attribute values must remain clean at the end of an attribute synchronization
                        // for the attribute to send update actions.
                        synchronizedAttribute.EndSynchronizeAttribute();
                        driverAttribute.MarkClean();
                    }
                }
            }

            return attributeChanged;
        }

        /// <summary>
        /// Every pair is checked: both values are clamped to the overlap of their two ranges and
        /// then compared within tolerance. For example, A has range 0..10 and value 12, and B has
        /// range 5..8 and value 8. The overlap is 5..8, A coerces to 8 and B stays at 8, so they
        /// match. Disjoint ranges always match, because both values clamp to the smaller maximum.
        /// </summary>
        internal static bool AttributesHaveSameValueForSmallerRange(ReadOnlyCollection<DoubleAttribute> attributes)
        {
            // An empty collection also takes this branch and returns true.
            if (attributes.Count < 2)
            {
                // If only a single attribute, then they're trivially overlapping.
                return true;
            }

            for (var i = 0; i < attributes.Count; ++i)
            {
                for (var j = i + 1; j < attributes.Count; ++j)
                {
                    var attribute1 = attributes[i];
                    var attribute2 = attributes[j];

                    // Get the smaller range - this would be bounded by the larger range's minimum and smaller range's
                    // maximum.
                    var rangeMinimum = Math.Max(attribute1.Minimum, attribute2.Minimum);
                    var rangeMaximum = Math.Min(attribute1.Maximum, attribute2.Maximum);

                    //Coerce values for each attribute based on range and see if they are equal.
                    var rangeLimits = new RangeLimits<double>(rangeMinimum, rangeMaximum, null);
                    var adjustment1 = CoerceValueFromRange(attribute1.CurrentValue, rangeLimits);
                    var adjustment2 = CoerceValueFromRange(attribute2.CurrentValue, rangeLimits);
                    if (!EqualityUtility.EqualWithinTolerance(adjustment1, adjustment2))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        internal static IEnumerable<IAttribute> CreateMatchingAttributeList(
            IReadOnlyCollection<IAttribute> destinationAllAttributes,
            IReadOnlyCollection<IAttribute> sourceAllAttributes,
            IEnumerable<IAttribute> sourceAttributesToMatch)
        {
            // Attributes are paired by position, so the two collections must be in the same order.
            // Zip stops at the shorter one, and the result is lazy, so it is re-evaluated on each
            // enumeration.
            return destinationAllAttributes.Zip(
                    sourceAllAttributes,
                    (dest, source) => new { Dest = dest, Source = source })
                .Where(t => sourceAttributesToMatch.Contains(t.Source))
                .Select(t => t.Dest);
        }

        internal static double CoerceValueFromRange(double value, RangeLimits<double> rangeLimits)
        {
            // Minimum is applied first, then Maximum. With range 0..5, a value of 7 becomes 5 and
            // a value of -1 becomes 0.
            return Math.Min(Math.Max(rangeLimits.Minimum, value), rangeLimits.Maximum);
        }

        internal static TEnumType CoerceValueFromList<TEnumType>(TEnumType value, IEnumerable<TEnumType> approvedValues)
        {
            // A value that is not in the list is replaced by the first approved value. An empty
            // list makes First throw InvalidOperationException.
            if (!approvedValues.Contains(value))
            {
                return approvedValues.First();
            }

            return value;
        }

        internal static void AddOrRemoveAccessModifiers(
            IEnumerable<IAttribute> attributes,
            AttributeAccessModifier modifier,
            bool addModifier)
        {
            if (addModifier)
            {
                foreach (var attribute in attributes)
                {
                    attribute.AddAccessModifier(modifier);
                }
            }
            else
            {
                foreach (var attribute in attributes)
                {
                    attribute.RemoveAccessModifier(modifier);
                }
            }
        }
    }
}
