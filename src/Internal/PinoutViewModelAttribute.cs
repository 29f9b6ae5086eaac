/*
 * Wraps a pinout model attribute and exposes its help source as a value that cannot be edited
 * inline. Reads prefer a pending value over the model value. Writes go through the base class's
 * UpdateAttribute.
 */
using System;
using System.Linq.Expressions;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class PinoutViewModelAttribute : ViewModelAttribute<IHelpSource>, IPinoutViewModelAttribute
    {
        public PinoutViewModelAttribute(IAttributeUpdateStrategy modelAttributeStrategy,
                                        IPinoutAttribute pinoutAttribute,
                                        IGroupViewModelAttribute parent,
                                        string name)
            : base(modelAttributeStrategy, pinoutAttribute, parent, name, ViewModelAttributeOptions.None)
        {
        }

        public IHelpSource CurrentValue
        {
            // A pending value wins. Otherwise the model value is returned only when Available, and
            // null otherwise.
            get { return Pending ? PendingValue : Available ? PinoutAttribute.CurrentValue : null; }
            set { UpdateAttribute(PinoutAttribute, value); }
        }

        private IPinoutAttribute PinoutAttribute => (IPinoutAttribute)ModelAttribute;

        public override Type ValueType => typeof(IHelpSource);
        public override bool IsCellInlineEditable => false;
        public override object CurrentValueAsObject
        {
            get { return CurrentValue; }
            // A value that is not an IHelpSource throws InvalidCastException; null passes through.
            set { CurrentValue = (IHelpSource)value; }
        }

        /// <summary>
        /// Throws on every read, so callers must not ask this attribute for a display string.
        /// </summary>
        public override string DisplayString => throw new NotSupportedException();

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Registers the "CurrentValue" name against this attribute, so changes raise a
            // notification for it.
            viewModelAttributeActionList.Add(this, () => CurrentValue);
        }
    }
}
