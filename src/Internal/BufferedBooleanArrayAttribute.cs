/*
 * A boolean array attribute used as a buffer. After each synchronization, EndSynchronizeAttribute
 * resizes it to zero elements, so the next round starts empty. The copy constructor backs
 * Duplicate, which keeps the buffered type.
 */
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework.Internal
{
    [SuppressMessage(
        "Microsoft.Design",
        "CA1065:DoNotRaiseExceptionsInUnexpectedLocations",
        Justification = "This class only maintains BooleanArrayAttribute compatibility, when system memento is disabled")]
    internal sealed class BufferedBooleanArrayAttribute : ArrayAttribute<bool>, ISynchronizedAttributeHooks
    {
        public BufferedBooleanArrayAttribute(BufferedBooleanArrayAttribute that)
            : base(that)
        {
        }

        public BufferedBooleanArrayAttribute(
            AttributeAccessBehavior accessBehavior,
            UpdateBehavior updateBehavior,
            IHelpSource helpSource,
            bool[] value)
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
        }

        public override IArrayAttribute<bool> Duplicate()
        {
            return new BufferedBooleanArrayAttribute(this);
        }

        /// <summary>
        /// Nothing needs preparing before the sync; only the end of the sync acts.
        /// </summary>
        public void BeginSynchronizeAttribute()
        {
            // No handling needed
        }

        public void EndSynchronizeAttribute()
        {
            // The array is emptied once the synchronizer has read it, so values already sent are
            // not sent again.
            ClearBooleanArrayAttribute();
        }
        
        private void ClearBooleanArrayAttribute()
        {
            Resize(0, false);
        }
    }
}
