using System;
using Delegate = System.Delegate;
using Math = System.Math;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides a base for array attributes.
    /// </summary>
    /// <typeparam name="TValueType">Type of values the array contains.</typeparam>
    public class ArrayAttribute<TValueType> : Attribute<TValueType[]>, IArrayAttribute<TValueType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayAttribute{TValueType}" /> class.
        /// </summary>
        /// <param name="that">ArrayAttribute<TValueType> to copy and return as a new instance.</param>
        public ArrayAttribute(ArrayAttribute<TValueType> that) : base(that)
        {
            // Sized to Length, not Capacity, so the copy drops the unused tail of the source's
            // backing array.
            TValueType[] dataCopy = new TValueType[that.Length];

            // ReSharper disable once CoVariantArrayConversion
            Array.Copy(that.CurrentValueInternal, dataCopy, that.Length);
            // The copy gets its own backing array, so edits to either attribute never reach the
            // other.
            ChangeBackingStore(dataCopy);
            // A fresh duplicate starts clean even if the source had unsaved changes.
            MarkClean();
            Initialize(dataCopy);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayAttribute{TValueType}" /> class.
        /// </summary>
        /// <param name="accessBehavior">Access flags defining the ability to read/write the Attribute.</param>
        /// <param name="updateBehavior">Update flags defining the timing requirements for the Session.</param>
        /// <param name="helpSource">HelpSource for the attribute.</param>
        /// <param name="value">Initial value.</param>
        public ArrayAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, TValueType[] value)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            Initialize(value);
        }

        #region Properties

        /// <inheritdoc/>
        public int Length { get; private set; }

        /// <inheritdoc/>
        public int Capacity => CurrentValueInternal.Length;

        /// <inheritdoc/>
        protected override JToken CurrentValueAsJson
        {
            get => JToken.FromObject(GetCurrentValueOfArray());
            // Assigning through CurrentValue goes through the base class's validation, so a JSON
            // null is rejected by VerifyValue.
            set => CurrentValue = value.ToObject<TValueType[]>();
        }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public override string CollectConfiguration()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deep copy values of the array to the invariant array.
        /// </summary>
        /// <param name="otherValue">Source array.</param>
        public void DeepCopyValue(TValueType[] otherValue)
        {
            // Drops existing contents first; Resize without keepData leaves Length at 0 until it
            // is set below.
            Resize(otherValue.Length);
            CopyData(otherValue, 0, otherValue.Length, 0);
            Length = otherValue.Length;
        }

        /// <inheritdoc/>
        public override IViewModelAttribute CreateViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IGroupViewModelAttribute parent)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc/>
        public virtual IArrayAttribute<TValueType> Duplicate()
        {
            return new ArrayAttribute<TValueType>(this);
        }

        /// <inheritdoc/>
        public void AddRange(TValueType[] sourceArray)
        {
            // Grows with keepData so existing elements survive; Length is still the old value here
            // and marks where the new data starts.
            Resize(Length + sourceArray.Length, true);

            CopyData(sourceArray, 0, sourceArray.Length, Length);

            Length += sourceArray.Length;
        }

        /// <inheritdoc/>
        public void InsertElementAt(TValueType element, int index)
        {
            // Index may lie past the end. Example: Length 20, index 30 gives newSize 31, and slots
            // 20 to 29 hold default values.
            int newSize = Math.Max(index + 1, Length + 1);

            // The maximum value of index may be greater than Length. So we have to resize array so that int the values in between 
            // not stale values are used. For example, if newly inserted value has index 30 and current length is 20. Then while resizing 
            // array, it number of values in between shall be set to default of corresponding datatype.
            if (Capacity < newSize)
            {
                Resize(newSize, true);
                Length = newSize;
            }
            else
            {
                Length = newSize;
            }

            // Shifts elements right from the end so none is overwritten before it moves; when
            // index is at or past the old Length the loop does nothing.
            for (int ii = Length - 1; ii > index; ii--)
            {
                CurrentValueInternal[ii] = CurrentValueInternal[ii - 1];
            }

            CurrentValueInternal[index] = element;
            MarkDirty();
        }

        /// <inheritdoc/>
        public int RemoveElementAt(int index)
        {
            // Elements after index shift left by one, then the freed last slot is reset so the
            // backing array does not keep a stale reference.
            int limit = Length - 1;

            for (int ii = index; ii < limit; ii++)
            {
                CurrentValueInternal[ii] = CurrentValueInternal[ii + 1];
            }
            ClearElementAtIndex(limit);

            Length = limit;
            MarkDirty();

            return index;
        }

        /// <inheritdoc/>
        public TValueType[] GetCurrentValueOfArray()
        {
            // Returns a new array of exactly Length items; the spare capacity is never exposed.
            return CurrentValueInternal[..Length];
        }

        /// <summary>
        /// Clears the entire array and sets length to 0.
        /// </summary>
        public void Clear()
        {
            // size of 0, don't preserve data
            Resize(0);
        }

        /// <summary>
        /// With keepData the backing array grows in powers of two to leave spare capacity; without
        /// it the array is replaced at exactly newSize and Length becomes 0.
        /// </summary>
        protected void Resize(int newSize, bool keepData = false)
        {
            // The check compares Length, not Capacity, so a call with an unchanged length keeps
            // the current backing array.
            if (Length == newSize)
            {
                return; // Same size, do nothing
            }

            if (keepData) // Need to preserve existing data
            {
                // Determine what the new max should be
                int newMax = newSize;

                if (Capacity < newSize) // Only change the underlying array if Capacity is not sufficient
                {
                    // Always create newMax to be a power of 2 times Length
                    newMax = CalculateNewCapacity(newSize);
                }

                // Shrinking must lower Length before the copy below so that only the surviving
                // elements are copied.
                if (newSize < Length) // size is shrinking, set Length to the new smaller size
                {
                    Length = newSize;
                }

                // A new backing array is allocated even when Capacity already suffices; then
                // newMax equals newSize.
                TValueType[] newArray = new TValueType[newMax];

                // Copy the old stuff into the new array - recall .NET copies values
                // ReSharper disable once CoVariantArrayConversion
                Array.Copy(CurrentValueInternal, 0, newArray, 0, Length);

                // Always keep the reference to the new array in this case
                ChangeBackingStore(newArray);
            }
            else // don't retain data
            {
                TValueType[] newArray = new TValueType[newSize];
                ChangeBackingStore(newArray);

                // releasing all data (and are also shrinking) -- set Length to zero
                Length = 0;
            }
        }

        /// <summary>
        /// Every bulk copy marks the attribute dirty, even when the copied values are unchanged.
        /// </summary>
        protected void CopyData(TValueType[] sourceArray, int sourceIndex, int length, int destinationIndex)
        {
            // ReSharper disable once CoVariantArrayConversion
            Array.Copy(sourceArray, sourceIndex, CurrentValueInternal, destinationIndex, length);
            MarkDirty();
        }

        protected void ClearElementAtIndex(int index)
        {
            CurrentValueInternal[index] = default;
        }

        protected override Type GetUnderlyingValueType => typeof(TValueType);

        protected override void VerifyValue(TValueType[] value)
        {
            ArgumentNullException.ThrowIfNull(value, nameof(value));
        }

        protected override void ReformatFromValue(TValueType[] value)
        {
            // A value set as a whole is used whole.
            Length = value.Length;
        }

        protected override void DeepCopyAttribute(Attribute<TValueType[]> other)
        {
            var typedOther = (ArrayAttribute<TValueType>)other;
            // Adopts a copy of the other attribute's backing array and its Length, so any spare
            // capacity carries over and edits to either attribute never reach the other.
            ForceCurrentValue((TValueType[])typedOther.CurrentValueInternal.Clone());
            Length = typedOther.Length;
        }

        #endregion

        #region Private Methods

        private void Initialize(TValueType[] value)
        {
            ArgumentNullException.ThrowIfNull(value, nameof(value));

            Length = value.Length;
        }

        /// <summary>
        /// Doubles from the current Capacity, at least 1, until it covers the request. Example:
        /// Capacity 3 and request 10 gives 3, 6, 12, so 12.
        /// </summary>
        private int CalculateNewCapacity(int newCapacity)
        {
            // At minimum, bump up to have size 1
            int newSize = Math.Max(Capacity, 1);

            // Keep duplicating until you hit a value that has enough capacity (should just be a power of 2)
            for (; newSize < newCapacity; newSize *= 2)
            {
            }

            return newSize;
        }

        #endregion Private Methods
    }
}
