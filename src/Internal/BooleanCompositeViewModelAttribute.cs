/*
 * Presents several boolean view-model attributes as one control. A read reports a value only when
 * all members agree, and a write sets every member inside one instrument update lock. Labels and
 * control type come from the first member. The typed member list is built once, on first use. The
 * action list links each member to every one of the composite's properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class BooleanCompositeViewModelAttribute : CompositeViewModelAttribute, IBooleanViewModelAttribute
    {
        private IEnumerable<IBooleanViewModelAttribute>? _booleanViewModelAttributes;

        public BooleanCompositeViewModelAttribute(
            IEnumerable<IBooleanViewModelAttribute> viewModelAttributes,
            IInstrument instrument,
            bool showAttributeCount)
            : base(instrument, viewModelAttributes, showAttributeCount)
        {
        }

        public bool? CurrentValue
        {
            get
            {
                // Mixed member values give null, meaning indeterminate. With no members, All is
                // true and First throws InvalidOperationException.
                if (
                    !BooleanViewModelAttributes.All(
                        attribute =>
                            attribute.CurrentValue == BooleanViewModelAttributes.First().CurrentValue))
                {
                    return null;
                }

                return BooleanViewModelAttributes.First().CurrentValue;
            }

            set
            {
                // All member writes happen inside a single InstrumentUpdateLock scope rather than
                // one lock per member.
                using (new InstrumentUpdateLock(Instrument))
                {
                    foreach (var attribute in BooleanViewModelAttributes)
                    {
                        attribute.CurrentValue = value;
                    }
                }
            }
        }

        public string CurrentValueAsString
        {
            get
            {
                // Members whose text disagrees give an empty string instead of a mixed value.
                return BooleanViewModelAttributes.All(
                    attribute =>
                        attribute.CurrentValueAsString ==
                        BooleanViewModelAttributes.First().CurrentValueAsString)
                    ? BooleanViewModelAttributes.First().CurrentValueAsString
                    : string.Empty;
            }
        }

        /// <summary>
        /// This and the next two properties trust the first member to stand for all of them.
        /// </summary>
        public string TrueValueAsString => BooleanViewModelAttributes.First().TrueValueAsString;

        public string FalseValueAsString => BooleanViewModelAttributes.First().FalseValueAsString;

        public BooleanControlType ControlType => BooleanViewModelAttributes.First().ControlType;

        public override object? CurrentValueAsObject
        {
            get
            {
                return CurrentValue;
            }

            set
            {
                // Only null or a bool is accepted; any other type throws InvalidCastException.
                CurrentValue = (bool?)value;
            }
        }

        private IEnumerable<IBooleanViewModelAttribute> BooleanViewModelAttributes
        {
            get
            {
                // The list is cached on first access, so later changes to ViewModelAttributes are
                // not reflected here.
                return _booleanViewModelAttributes ??
                       (_booleanViewModelAttributes =
                           ViewModelAttributes.Cast<IBooleanViewModelAttribute>().ToList());
            }
        }

        protected override void CreateViewModelAttributeActionList(
            IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Each member is registered against all four composite properties.
            foreach (var attribute in BooleanViewModelAttributes)
            {
                viewModelAttributeActionList.Add<bool?>(attribute, () => CurrentValue);
                viewModelAttributeActionList.Add<string>(attribute, () => CurrentValueAsString);
                viewModelAttributeActionList.Add<string>(attribute, () => TrueValueAsString);
                viewModelAttributeActionList.Add<string>(attribute, () => FalseValueAsString);
            }
        }
    }
}
