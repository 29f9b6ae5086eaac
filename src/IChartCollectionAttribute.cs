namespace NationalInstruments.InstrumentFramework
{
    using System;
    using NationalInstruments.Controls;

    /// <summary>
    /// This interface represents the chart collection attribute type.
    /// </summary>
    /// <typeparam name="X">The X axis type for the <see cref="ChartCollection{X,T}"/> wrapped by <see cref="IReferenceAttribute"/>.</typeparam>
    /// <typeparam name="Y">The value type for the Y values in the <see cref="ChartCollection{X,T}"/> wrapped by <see cref="IReferenceAttribute"/>.</typeparam>
    public interface IChartCollectionAttribute<X, Y> : IReferenceAttribute<ChartCollection<X, Y>>
        where X : IComparable<X>
    {
        /// <summary>
        /// Gets the chart collection.
        /// </summary>
        ChartCollection<X, Y> CurrentValue { get; }

        /// <summary>
        /// Duplicates an instance of this class.
        /// </summary>
        /// <returns>The duplicate instance.</returns>
        /// <remarks>Helper function made public to aide instrument drivers when implementing CloneTo method</remarks>
        IChartCollectionAttribute<X, Y> Duplicate();

        /// <summary>
        /// Adds a new index and value pairing to the <see cref="ChartCollection{X,Y}"/>.
        /// </summary>
        /// <param name="index">The X axis for the new index and value pairing to add.</param>
        /// <param name="value">The Y value for the new index and value pairing to add</param>
        void Append(X index, Y value);

        /// <summary>
        /// Updates the capacity for the attribute. If the new capacity is smaller than the current chart collection count, the minimum number of the newest samples that fit in the new capacity will be retained.
        /// </summary>
        /// <param name="newCapacity">The new capacity of the attribute.</param>
        void UpdateCapacity(int newCapacity);

        /// <summary>
        /// Clears the <see cref="ChartCollection{X,Y}"/>.
        /// </summary>
        void Clear();
    }
}
