/*
 * Wraps an integer enum model attribute that holds plot thickness and exposes it as a value that
 * can be edited inline. Reads return a pending value when there is one, and otherwise the model's
 * value. Writes go through the base class's UpdateAttribute.
 */
using NationalInstruments.InstrumentFramework;
using System;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class PlotThicknessViewModelAttribute : ViewModelAttribute<int>, IPlotThicknessViewModelAttribute
    {
        public PlotThicknessViewModelAttribute(IAttributeUpdateStrategy attributeUpdateStrategy,
                                               IEnumAttribute<int> plotThickness,
                                               IGroupViewModelAttribute parent,
                                               string name)
            : base(attributeUpdateStrategy, plotThickness, parent, name, ViewModelAttributeOptions.None)
        {
        }

        public override object CurrentValueAsObject
        {
            get { return CurrentValue; }
            // Unboxing requires a boxed int; null or any other boxed type throws.
            set { CurrentValue = (int)value; }
        }

        /// <summary>
        /// Throws on every read, so no text form of the thickness is available here.
        /// </summary>
        public override string DisplayString => throw new NotSupportedException();

        public override Type ValueType => typeof(int);
        public override bool IsCellInlineEditable => true;

        public int CurrentValue
        {
            // Unlike some wrappers, there is no availability check; the model value is read
            // whenever nothing is pending.
            get { return Pending ? PendingValue : PlotThicknessAttribute.CurrentValue; }
            set { UpdateAttribute(PlotThicknessAttribute, value); }
        }

        /// <summary>
        /// The cast holds because the constructor passes an IEnumAttribute&lt;int&gt; to the base.
        /// </summary>
        private IEnumAttribute<int> PlotThicknessAttribute => (IEnumAttribute<int>)ModelAttribute;

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // The expression names "CurrentValue", the property raised when the attribute changes.
            viewModelAttributeActionList.Add(this, () => CurrentValue);
        }
    }
}
