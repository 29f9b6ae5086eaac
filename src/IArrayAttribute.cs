namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents an attribute holding an array of values.
    /// </summary>
    /// <typeparam name="TValueType">The type of the array elements.</typeparam>
    public interface IArrayAttribute<TValueType> : IAttribute, IReferenceAttribute<TValueType[]>
    {
        /// <summary>
        /// Gets the number of elements in the array.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the capacity of the array.
        /// </summary>
        int Capacity { get; }

        /// <summary>
        /// Gets or sets the current value of the attribute.
        /// </summary>
        TValueType[] CurrentValue { get; set; }

        /// <summary>
        /// Duplicates an instance of this class.
        /// </summary>
        /// <returns>The duplicate instance.</returns>
        IArrayAttribute<TValueType> Duplicate();

        /// <summary>
        /// Inserts an element at the specified index.
        /// </summary>
        /// <param name="element">The element to insert.</param>
        /// <param name="index">The index at which the element is inserted.</param>
        void InsertElementAt(TValueType element, int index);

        /// <summary>
        /// Adds the elements of the specified array.
        /// </summary>
        /// <param name="sourceArray">The elements to add.</param>
        void AddRange(TValueType[] sourceArray);

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The index of the element to remove.</param>
        /// <returns>The resulting integer value.</returns>
        int RemoveElementAt(int index);

        /// <summary>
        /// Gets the current value of the array.
        /// </summary>
        /// <returns>The current array value.</returns>
        TValueType[] GetCurrentValueOfArray();

        /// <summary>
        /// Clears the array.
        /// </summary>
        void Clear();
    }
}
