using NationalInstruments.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents an attribute that is a collection of (X, Y) pairs for Charts.
    /// </summary>
    /// <typeparam name="X">The type of the X data.</typeparam>
    /// <typeparam name="Y">The type of the Y data.</typeparam>
    [ProxyShareable]
    public sealed class ChartCollectionAttribute<X, Y> : Attribute<ChartCollection<X, Y>>, IChartCollectionAttribute<X, Y>
        where X : IComparable<X>
    {
        /// <summary>
        /// Zero here means no points have been appended since the last sync.
        /// </summary>
        private const int DefaultNumberOfAddedPoints = 0;
        private int _numberOfPointsAdded = DefaultNumberOfAddedPoints;

        /// <summary>
        /// Non-default copy constructor.
        /// Creates a copy of the attribute.
        /// </summary>
        /// <param name="that">The attribute to copy.</param>
        public ChartCollectionAttribute(ChartCollectionAttribute<X, Y> that)
            : base(that)
        {
            // The copy keeps the pending count, so a duplicate can still be synced incrementally.
            _numberOfPointsAdded = that._numberOfPointsAdded;
        }

        /// <summary>
        /// Initializes an empty ChartCollectionAttribute with the provided settings.
        /// </summary>
        /// <param name="accessBehavior">The access behavior</param>
        /// <param name="updateBehavior">The update behavior</param>
        /// <param name="helpSource">Help for the attribute</param>
        /// <param name="value">Initial value for the attribute</param>
        public ChartCollectionAttribute(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            ChartCollection<X, Y> value)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            _numberOfPointsAdded = DefaultNumberOfAddedPoints;
        }

        /// <inheritdoc />
        public IChartCollectionAttribute<X, Y> Duplicate()
        {
            return new ChartCollectionAttribute<X, Y>(this);
        }

        /// <inheritdoc />
        public void Append(X index, Y value)
        {
            // When the attribute is not marked changed, the previous batch was already consumed,
            // so counting restarts for this batch.
            if (!Changed)
            {
                _numberOfPointsAdded = DefaultNumberOfAddedPoints;
            }

            CurrentValue.Append(index, value);
            // The count must grow with every append; DeepCopyAttribute uses it to copy only the
            // newest points from this attribute.
            _numberOfPointsAdded++;
            MarkDirty();
        }

        /// <inheritdoc />
        public void UpdateCapacity(int newCapacity)
        {
            // The attribute is only marked dirty when the capacity actually differs; the
            // assignment below runs either way.
            if (CurrentValue.Capacity != newCapacity)
            {
                MarkDirty();
            }

            CurrentValue.Capacity = newCapacity;
        }

        /// <inheritdoc />
        public void Clear()
        {
            CurrentValue.Clear();
            // Reset with the data so an incremental copy does not try to skip past points that no
            // longer exist.
            _numberOfPointsAdded = DefaultNumberOfAddedPoints;
            MarkDirty();
        }

        /// <summary>
        /// Evaluates whether this collection is equal to another.
        /// </summary>
        /// <param name="otherValue">The value to compare against.</param>
        /// <returns>True if equal, false otherwise.</returns>
        public bool EqualsValue(ChartCollection<X, Y> otherValue)
        {
            return false;
        }

        /// <summary>
        /// Copies the value from another collection to this one.
        /// </summary>
        /// <param name="otherValue">The value to copy.</param>
        public void DeepCopyValue(ChartCollection<X, Y> otherValue)
        {
            // The value is cloned first, so later edits to the argument do not reach this
            // attribute's backing store.
            ChartCollection<X, Y> tempValue = otherValue.Clone();
            ChangeBackingStore(tempValue);
        }

        /// <summary>
        /// Copies the data from another attribute to this one.
        /// </summary>
        /// <param name="other">The attribute to copy</param>
        protected override void DeepCopyAttribute(Attribute<ChartCollection<X, Y>> other)
        {
            if (other is ChartCollectionAttribute<X, Y> otherAttribute)
            {
                // Taken from the source before the branches below, which test it to decide whether
                // to copy incrementally.
                _numberOfPointsAdded = otherAttribute._numberOfPointsAdded;

                int oldValueCapacity = CurrentValueInternal.Capacity;

                // Capacity is matched first; a change here forces a full replace below, since
                // existing points may not fit the new capacity.
                CurrentValueInternal.Capacity = otherAttribute.CurrentValueInternal.Capacity;

                // An empty source empties this collection, whatever the added count.
                if (otherAttribute.CurrentValueInternal.Count == 0)
                {
                    CurrentValueInternal.Clear();
                    return;
                }

                // Update only necessary data points if we didn't change the capacity
                // and the other one contains more valid points than before.
                if (oldValueCapacity != CurrentValueInternal.Capacity)
                {
                    ForceCurrentValue(otherAttribute.CurrentValueInternal);
                }
                else if (_numberOfPointsAdded != DefaultNumberOfAddedPoints)
                {
                    // This collection holding more points than the source means they have
                    // diverged, so it is rebuilt from every source point.
                    if (CurrentValueInternal.Count > otherAttribute.CurrentValueInternal.Count)
                    {
                        CurrentValueInternal.Clear();

                        foreach (var point in otherAttribute.CurrentValueInternal)
                        {
                            CurrentValueInternal.Append(point.Index, point.Value);
                        }
                    }
                    else
                    {
                        // Otherwise only the source's newest points are appended; e.g. a source
                        // with 10 points and 3 added skips 7 and appends the last 3.
                        foreach (var point in GetPointsToCopy(otherAttribute))
                        {
                            // An append whose index is not greater than the last one is logged and
                            // skipped, so one bad point does not stop the rest.
                            try
                            {
                                CurrentValueInternal.Append(point.Index, point.Value);
                            }
                            catch (ArgumentOutOfRangeException exception)
                            {
                                Core.Log.ReportErrorInternal(0, exception, $"Error appending to collection. Added index {point.Index} is not greater than last collection index {CurrentValueInternal.Last().Index}.");
                            }
                        }
                    }
                }
            }

            // Reached on every path except an empty source, so the next sync starts counting from
            // zero.
            _numberOfPointsAdded = DefaultNumberOfAddedPoints;
        }

        /// <summary>
        /// Sets the value of the attribute to one that is proper for its type.
        /// </summary>
        /// <param name="value">Input value to reformat.</param>
        protected override void ReformatFromValue(ChartCollection<X, Y> value)
        {
        }

        /// <inheritdoc/>
        protected override void VerifyValue(ChartCollection<X, Y> value)
        {
            ArgumentNullException.ThrowIfNull(value);
        }

        private IEnumerable<NationalInstruments.Controls.Data.Sample<X, Y>> GetPointsToCopy(ChartCollectionAttribute<X, Y> otherAttribute)
        {
            // If the added count exceeds Count, the skip is negative and Skip returns every point.
            int numPointsToSkip = otherAttribute.CurrentValueInternal.Count - otherAttribute._numberOfPointsAdded;
            return otherAttribute.CurrentValueInternal.Skip(numPointsToSkip);
        }
    }
}
