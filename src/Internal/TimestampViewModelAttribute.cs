/*
 * Exposes a timestamp model attribute to the UI. A pending write is returned before the model's
 * value, so reads see the latest edit.
 */
using NationalInstruments.Shell;
using System;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class TimestampViewModelAttribute : ViewModelAttribute<PrecisionDateTime>, ITimestampViewModelAttribute
    {
        private readonly TimestampAttribute _attribute;

        #region Constructors
        public TimestampViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy, IAttribute attribute,
            IGroupViewModelAttribute parent,
            string name)
            : base(attributeUpdateStrategy, attribute, parent, name, ViewModelAttributeOptions.None)
        {
            // The constructor requires the concrete TimestampAttribute; any other IAttribute
            // throws InvalidCastException.
            _attribute = (TimestampAttribute)attribute;
        }

        #endregion

        #region ViewModelAttribute properties
        public override object CurrentValueAsObject
        {
            get
            {
                return CurrentValue;
            }
            set
            {
                CurrentValue = (PrecisionDateTime)value;
            }
        }
        #endregion

        public PrecisionDateTime CurrentValue
        {
            get
            {
                // maintain read your writes and parallel consistency
                if (Pending)
                {
                    return PendingValue;
                }
                else
                {
                    // Unlike the string attribute, there is no availability check, so an
                    // unavailable attribute still returns the model's value.
                    return _attribute.CurrentValue;
                }
            }
            set
            {
                UpdateAttribute(_attribute, value);
            }
        }

        public override bool IsCellInlineEditable => true;

        /// <summary>
        /// The cell is edited as text, although the value itself is a PrecisionDateTime.
        /// </summary>
        public override Type ValueType => typeof(string);

        #region Protected methods

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Reads the model attribute directly, bypassing any pending value that CurrentValue
            // would return.
            viewModelAttributeActionList.Add(this, () => _attribute.CurrentValue);
        }
        #endregion
    }
}
