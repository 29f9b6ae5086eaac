using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json.Linq;
using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Provides an observable implementation of IPointCollection.
    /// </summary>
    internal sealed class PointCollectionAttribute : Attribute<IPointCollection>, IPointCollectionAttribute
    {
        /// <summary>
        /// Constructor for instantiating a PointCollection attribute.
        /// </summary>
        /// <param name="accessBehavior">Read write access flags of the attribute.</param>
        /// <param name="updateBehavior">Update behavior of the attribute.</param>
        /// <param name="helpSource">Help source of the attribute.</param>
        /// <param name="value">Initial value of the attribute.</param>
        public PointCollectionAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior,
            IHelpSource helpSource, IPointCollection value) : base(accessBehavior, updateBehavior, helpSource,
            value)
        {
        }

        /// <summary>
        /// Copy constructor for PointCollection Attribute.
        /// </summary>
        public PointCollectionAttribute(Attribute<IPointCollection> that) : base(that)
        {
        }

        public void Append(Point newPoint)
        {
            // Changes the shared collection in place and then marks the attribute dirty, since the
            // value reference itself does not change.
            CurrentValue.Append(newPoint);
            MarkDirty();
        }

        public void Append(IEnumerable<double> xAxisData, IEnumerable<double> yAxisData)
        {
            // The pairing of x and y values, and what happens when their lengths differ, depend on
            // EnumerableHelper.Zip.
            var zipped = EnumerableHelper.Zip(xAxisData, yAxisData);
            var points = zipped.Select(d => new Point(d.Key, d.Value));
            Append(points);
        }

        public void Append(IEnumerable<Point> points)
        {
            CurrentValue.Append(points);
            MarkDirty();
        }

        public void Clear()
        {
            CurrentValue.Clear();
            MarkDirty();
        }

        protected override JToken CurrentValueAsJson
        {
            // Point collections are never serialized to or from JSON, and this attribute never
            // creates a view model.
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override string CollectConfiguration()
        {
            throw new NotSupportedException();
        }
        public override IViewModelAttribute
            CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            throw new NotSupportedException();
        }

        public IPointCollectionAttribute Duplicate()
        {
            return new PointCollectionAttribute(this);
        }

        protected override void DeepCopyAttribute(Attribute<IPointCollection> other)
        {
            // Stores a fresh copy of the other attribute's points, so each attribute keeps its
            // own point list.
            ForceCurrentValue(new PointCollection(other.CurrentValue));
        }

        protected override void ReformatFromValue(IPointCollection value)
        {
            // Nothing to reformat
        }

        protected override void VerifyValue(IPointCollection value)
        {
            Verifier.VerifyArgumentIsNotNull(value, nameof(value));
        }

        public bool EqualsValue(IPointCollection otherValue)
        {
            // Always reports the values as unequal, so every comparison is treated as a change.
            return false;
        }

        public void DeepCopyValue(IPointCollection otherValue)
        {
            // Unlike DeepCopyAttribute, this stores a fresh copy of the points.
            ChangeBackingStore(new PointCollection(otherValue));
        }
    }
}
