using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// For attributes that update periodically. This attribute should be used only in conjunction with controls
    /// that can trigger the property changed notification safely without any backing buffer.
    /// </summary>
    internal sealed class FastReadOnlyDoubleViewModelAttribute : ReadOnlyDoubleViewModelAttribute
    {
        public FastReadOnlyDoubleViewModelAttribute(DoubleViewModelAttribute doubleAttribute)
            : base(doubleAttribute)
        {
        }

        /// <summary>
        /// Only the value and its formatted text are raised on each periodic update.
        /// </summary>
        protected override void CollectViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            viewModelAttributeActionList.AddMany(this,
                nameof(CurrentValue),
                nameof(FormattedValue));
        }
    }
}
